using System;
using System.Runtime.Serialization;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The conversion options of FrmConvertOptimize, kept in UIItems and saved with the station.
    /// </summary>
    [Serializable]
    public class Optimize
    {
        private bool _largeJointChangeAsUnreachable;

        public Optimize()
        {
            CorrectCircleUncertain = true;
            AngleContinuity = true;
        }

        /// <summary>
        /// Circular moves whose three points give no certain circle become two linear moves.
        /// </summary>
        public bool CorrectCircleUncertain { get; set; }

        /// <summary>
        /// The rotary table angles of a program's later operations continue from the turn its
        /// first operation ends on.
        /// </summary>
        public bool AngleContinuity { get; set; }

        /// <summary>
        /// A target with a large joint change counts as unsolved (RobotTarget.IsSolved and the
        /// reachability of the results).
        /// </summary>
        public bool LargeJointChangeAsUnreachable
        {
            get { return _largeJointChangeAsUnreachable; }
            set
            {
                _largeJointChangeAsUnreachable = value;
                RobotTarget.ConsiderLargeJointChangeAsUnreachability = value;
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The loaded choice applies at once, as the setter's does.
            RobotTarget.ConsiderLargeJointChangeAsUnreachability = _largeJointChangeAsUnreachable;
        }
    }
}
