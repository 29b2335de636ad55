// Stand-in for the host program's SDK: namespaces the add-in imports without using a type of them.
// A referenced assembly shows a namespace only through a type in it, hence one internal marker each.
namespace DRAVEVIO.Robotics.RobotStudio.PathEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations.RobotSelection
{
    internal static class NamespaceMarker
    {
    }
}

namespace RobotStudio.Services.Kinematics
{
    internal static class NamespaceMarker
    {
    }
}

namespace GUISupport
{
    internal static class NamespaceMarker
    {
    }
}
