// Stand-in for the host program's SDK: the frame freehand dragging moves in (no value is named by the add-in).
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public enum FreehandReference
    {
    }
}
