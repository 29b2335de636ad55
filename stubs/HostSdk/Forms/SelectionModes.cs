// Stand-in for the host program's SDK: which kind of object a click in the graphics view selects.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    [Flags]
    public enum SelectionModes
    {
        SelectionModeNone = 0,
        Component = 1,
        Part = 2,
        Solid = 4,
    }
}
