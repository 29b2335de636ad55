// Stand-in for the host program's SDK: one joint of a mechanism's kinematic description (host-side, filled by the station loader).
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class JointDescription
    {
        public JointType Type { get; set; }

        // A point on the joint axis, in the mechanism's base frame at the zero position (metres).
        public Vector3 AxisPoint { get; set; }

        // Direction of the joint axis (rotation axis, or sliding direction), base frame, zero position.
        public Vector3 AxisDirection { get; set; }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public double Home { get; set; }
    }
}
