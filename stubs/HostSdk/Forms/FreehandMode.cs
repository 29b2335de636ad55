// Stand-in for the host program's SDK: what dragging in the graphics view does.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public enum FreehandMode
    {
        NoFreehand,
        TranslateOnly,
        FreehandAlways,
        DrawCurve,
    }
}
