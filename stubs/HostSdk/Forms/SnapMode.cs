// Stand-in for the host program's SDK: what picking in the graphics view snaps to.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    [Flags]
    public enum SnapMode
    {
        Grid = 1,
        Target = 2,
        Edge = 4,
        All = Grid | Target | Edge,
    }
}
