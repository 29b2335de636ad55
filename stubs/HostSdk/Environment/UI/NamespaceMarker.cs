// Stand-in for the host program's SDK: the UI namespace, which the add-in imports but uses nothing of.
namespace DRAVEVIO.Robotics.RobotStudio.UI
{
    internal static class NamespaceMarker
    {
    }
}
