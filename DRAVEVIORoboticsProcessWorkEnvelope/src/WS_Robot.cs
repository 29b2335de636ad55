using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// A six-axis robot's arm geometry and joint limits, read from its joint frames at zero
    /// joints in the robot base frame (X forwards, Z up). The arms run between these points of
    /// the robot's vertical plane: the base, axis 2, axis 3, the wrist centre (axes 4, 5 and 6
    /// meet there, so arms 3 and 4 have no length) and the flange. Arms 0 and 1 stand upright,
    /// arms 2 to 5 point forwards.
    /// </summary>
    public class WS_Robot
    {
        private const int ArmCount = 6;

        public WS_Robot(Mechanism mechanism)
        {
            Name = mechanism.Name;
            Location = mechanism.Transform.GlobalMatrix;

            double[] lower;
            double[] upper;
            mechanism.GetJointLimits(out lower, out upper);
            Joints = new WS_Joint[ArmCount];
            for (int i = 0; i < ArmCount; i++)
            {
                Joints[i] = new WS_Joint { Lower = lower[i], Upper = upper[i] };
            }

            Vector3[] points = ReadPointsAtZero(mechanism);
            Arms = new WS_Arm[ArmCount];
            for (int i = 0; i < ArmCount; i++)
            {
                Vector3 from = points[i];
                Vector3 to = points[i + 1];
                bool upright = i < 2;
                Arms[i] = new WS_Arm
                {
                    Length = upright ? to.z - from.z : to.x - from.x,
                    Offset_x = from.x,
                    Offset_z = upright ? 0 : to.z - from.z
                };
            }
            Axis12_Exist_offset = System.Math.Abs(Arms[1].Offset_x) > 1e-6;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The robot base frame (global).
        /// </summary>
        public Matrix4 Location { get; private set; }

        /// <summary>
        /// Whether axis 2 stands off axis 1, so the vertical outline does not start on the base axis.
        /// </summary>
        public bool Axis12_Exist_offset { get; private set; }

        public WS_Arm[] Arms { get; private set; }

        public WS_Joint[] Joints { get; private set; }

        // Base, axis 2, axis 3, wrist centre (three times) and flange, in the base frame at zero
        // joints. The joints are put back as they were.
        private static Vector3[] ReadPointsAtZero(Mechanism mechanism)
        {
            double[] current = mechanism.GetJointValues();
            mechanism.SetJointValues(new double[current.Length], false);
            try
            {
                Matrix4 toBase = mechanism.Transform.GlobalMatrix.Inverse();
                Vector3 axis2 = toBase.MultiplyPoint(mechanism.GetJointTransform(1).Translation);
                Vector3 axis3 = toBase.MultiplyPoint(mechanism.GetJointTransform(2).Translation);
                Matrix4 frame4 = toBase * mechanism.GetJointTransform(3);
                Vector3 axis5 = toBase.MultiplyPoint(mechanism.GetJointTransform(4).Translation);
                Vector3 flange = toBase.MultiplyPoint(mechanism.GetFlanges()[0].GlobalMatrix.Translation);

                // The wrist centre: the point of axis 4 nearest to axis 5's frame origin.
                Vector3 along4 = frame4.GetAxisVector(Axis.Z);
                Vector3 wrist = frame4.Translation + along4 * (axis5 - frame4.Translation).Dot(along4);
                return new[] { Vector3.ZeroVector, axis2, axis3, wrist, wrist, wrist, flange };
            }
            finally
            {
                mechanism.SetJointValues(current, false);
            }
        }
    }
}
