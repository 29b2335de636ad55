using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// Chooses the angle of a rotary table (degrees) for each target and moves the target with the
    /// table. The table turns about the Z axis of its frame (millimetres, in the frame the
    /// targets are expressed in); a target on the table at angle a is Frame * Rz(a) * pose.
    /// </summary>
    public class RotaryTableInterpolater : ExAxisInterpolater
    {
        private Matrix4 _frame;
        private Matrix4 _frameInverse;
        private double _minAngle;
        private double _maxAngle;

        public RotaryTableInterpolater(Matrix4 tableFrame, int axisIndex, double minAngle, double maxAngle, EnumStrategyType strategy)
        {
            _frame = tableFrame;
            _frameInverse = tableFrame.Inverse();
            ExternalAxisIndex = axisIndex;
            _minAngle = System.Math.Min(minAngle, maxAngle);
            _maxAngle = System.Math.Max(minAngle, maxAngle);
            Strategy = strategy;
        }

        public EnumStrategyType Strategy { get; set; }

        /// <summary>
        /// poseOnTable: the target relative to the table at angle 0. interpolationAngle: the fixed
        /// angle, or the direction (degrees about the table axis, from its X axis) the target point
        /// or the tool axis is turned to. Returns false when no angle within the limits exists.
        /// </summary>
        public bool Interpolate(double interpolationAngle, Matrix4 poseOnTable, ref Matrix4 poseMoved, ref double angle)
        {
            double a = interpolationAngle;
            Vector3 p = poseOnTable.Translation;
            Vector3 z = poseOnTable.GetAxisVector(Axis.Z);
            const double eps = 1e-9;
            if (Strategy == EnumStrategyType.Orientation && z.x * z.x + z.y * z.y > eps)
            {
                a = interpolationAngle - Globals.RadToDeg(System.Math.Atan2(z.y, z.x));
            }
            else if (Strategy != EnumStrategyType.Fixed && p.x * p.x + p.y * p.y > eps)
            {
                // Position, and Orientation with a tool axis along the table axis.
                a = interpolationAngle - Globals.RadToDeg(System.Math.Atan2(p.y, p.x));
            }
            if (!FitInLimits(ref a))
            {
                return false;
            }
            angle = a;
            poseMoved = _frame * RotationZ(a) * poseOnTable;
            return true;
        }

        /// <summary>
        /// The inverse of Interpolate: the pose relative to the table at angle 0 of a target that
        /// lies at pose when the table stands at angle (degrees).
        /// </summary>
        public bool ReverseInterpolate(Matrix4 pose, ref Matrix4 poseOnTable, double angle)
        {
            if (double.IsNaN(angle) || double.IsInfinity(angle) || System.Math.Abs(angle) >= 9e8)
            {
                return false;
            }
            poseOnTable = RotationZ(-angle) * _frameInverse * pose;
            return true;
        }

        private bool FitInLimits(ref double a)
        {
            while (a > _maxAngle)
            {
                a -= 360;
            }
            while (a < _minAngle)
            {
                a += 360;
            }
            return a <= _maxAngle + 1e-9;
        }

        private static Matrix4 RotationZ(double degrees)
        {
            double r = Globals.DegToRad(degrees);
            return new Matrix4(new Vector3(System.Math.Cos(r), System.Math.Sin(r), 0), new Vector3(-System.Math.Sin(r), System.Math.Cos(r), 0),
                Vector3.ZVector, Vector3.ZeroVector);
        }
    }
}
