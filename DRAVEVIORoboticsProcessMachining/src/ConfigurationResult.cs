/*
 * Tallies inverse-kinematics outcomes for a set of robot targets and turns them into a
 * reachability ratio. SetError files one motion error per call into the counters, Merge adds
 * another tally field by field, and Reachability divides the targets that got a configuration by
 * Count. ResetError clears every counter except Count, so a tally can be emptied and refilled for
 * the same set of targets.
 */
using System;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public struct ConfigurationResult
    {
        public int Count;
        public int OutsideReach;
        public int OutOfRange_Singularity;
        public int HasConfig;
        public int DynamicError;
        public int LargeJointChange;

        /// <summary>
        /// Each call counts one target. Out-of-reach, joint-limit and singularity results are not
        /// counted in HasConfig. A large joint change still counts as having a configuration, and
        /// so does any error type not listed here, which is also counted as DynamicError.
        /// </summary>
        public void SetError(MotionErrorType err)
        {
            switch (err)
            {
                case MotionErrorType.OutsideReach:
                    this.OutsideReach++;
                    break;
                case MotionErrorType.OutOfJointLimits:
                case MotionErrorType.Singularity:
                    this.OutOfRange_Singularity++;
                    break;
                case MotionErrorType.LargeJointChange:
                    this.LargeJointChange++;
                    this.HasConfig++;
                    break;
                case MotionErrorType.None:
                    this.HasConfig++;
                    break;
                default:
                    this.HasConfig++;
                    this.DynamicError++;
                    break;
            }
        }
        /// <summary>
        /// Count is left untouched, so the denominator for Reachability survives a reset.
        /// </summary>
        public void ResetError()
        {
            this.OutsideReach = 0;
            this.OutOfRange_Singularity = 0;
            this.HasConfig = 0;
            this.DynamicError = 0;
            this.LargeJointChange = 0;
        }
        public void Merge( ConfigurationResult result )
        {
            this.Count += result.Count;
            this.OutsideReach += result.OutsideReach;
            this.OutOfRange_Singularity += result.OutOfRange_Singularity;
            this.HasConfig += result.HasConfig;
            this.DynamicError += result.DynamicError;
            this.LargeJointChange += result.LargeJointChange;
        }

        /// <summary>
        /// Returns HasConfig / Count, or 0 when Count is 0. When RobotTarget treats large joint
        /// changes as unreachable, they are subtracted and one is given back if
        /// firstLargeJointChange is set. Example: Count 10, HasConfig 8, LargeJointChange 2, flag
        /// on and firstLargeJointChange true give (8 − 2 + 1) / 10 = 0.7.
        /// </summary>
        public double Reachability( bool firstLargeJointChange )
        {
            if (this.Count > 0)
            {
                int value = this.HasConfig;

                if (RobotTarget.ConsiderLargeJointChangeAsUnreachability)
                {
                    value -= this.LargeJointChange;
                    if (firstLargeJointChange)
                        value++;
                }
                // Both sides are cast to double, because integer division would turn 7 / 10 into
                // 0.
                return ((double)value / (double)this.Count);                
            }

            return 0;
        }
    }
}
