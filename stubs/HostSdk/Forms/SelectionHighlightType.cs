// Stand-in for the host program's SDK: how the graphics view highlights a selection.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public enum SelectionHighlightType
    {
        PickBox,
    }
}
