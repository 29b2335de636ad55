using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Puts the robot and its external axes in a pose and asks the station whether the collision
    /// set collides there.
    /// </summary>
    public class RobotCollisionDetector
    {
        // External axis values at or above this are unset (RAPID's 9E9).
        private const double kUnsetValue = 9E8;

        private readonly Mechanism _robot;
        private readonly RsMechanicalUnit[] _exAxisList;
        private readonly CollisionSet _collisionSet;

        public RobotCollisionDetector(Mechanism robot, RsMechanicalUnit[] exAxisList, CollisionSet collisionSet)
        {
            _robot = robot;
            _exAxisList = exAxisList ?? new RsMechanicalUnit[0];
            _collisionSet = collisionSet;
        }

        /// <summary>
        /// Jumps the robot to joints (radians; null leaves it) and each external axis to its value
        /// in exAxisValues (by logical axis 7..12 = index 0..5; radians, millimetres for linear
        /// joints; unset values leave the joint). Returns true when the set reports a collision;
        /// near misses do not count. The mechanisms stay in the pose.
        /// </summary>
        public bool JumpWithCheck(double[] joints, double[] exAxisValues)
        {
            if (_robot != null && joints != null)
            {
                _robot.SetJointValues(joints, false);
            }
            if (exAxisValues != null)
            {
                foreach (RsMechanicalUnit unit in _exAxisList)
                {
                    if (unit != null && unit.Mechanism != null)
                    {
                        MoveUnit(unit, exAxisValues);
                    }
                }
            }
            if (_collisionSet == null)
            {
                return false;
            }
            foreach (CollisionResult result in CollisionDetector.CheckCollisions(_collisionSet))
            {
                if (!result.IsNearMiss)
                {
                    return true;
                }
            }
            return false;
        }

        private static void MoveUnit(RsMechanicalUnit unit, double[] exAxisValues)
        {
            int[] axes = unit.GetLogicalAxis();
            double[] values = unit.Mechanism.GetJointValues();
            JointType[] types = unit.Mechanism.GetJointTypes();
            bool changed = false;
            for (int j = 0; axes != null && j < axes.Length && j < values.Length; j++)
            {
                int index = axes[j] - 7;
                if (index < 0 || index >= exAxisValues.Length || System.Math.Abs(exAxisValues[index]) >= kUnsetValue)
                {
                    continue;
                }
                values[j] = types[j] == JointType.Prismatic ? exAxisValues[index] / 1000.0 : exAxisValues[index];
                changed = true;
            }
            if (changed)
            {
                unit.Mechanism.SetJointValues(values, false);
            }
        }
    }
}
