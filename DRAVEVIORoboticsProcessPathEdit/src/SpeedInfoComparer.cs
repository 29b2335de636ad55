/*
 * Orders DataGridViewRow objects ascending by the TCP speed of the path node whose index each
 * row's Tag holds.
 */
namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using DRAVEVIO.Robotics.Process.Machining;

    /// <summary>
    /// Custom comparer according to SpeedInfo
    /// </summary>
    public class SpeedInfoComparer : IComparer
    {
        private List<RobotInstructionNode> _robotPath;

        public SpeedInfoComparer(List<RobotInstructionNode> robotPath)
        {
            // comparer of speed
            _robotPath = robotPath;
        }

        /// <summary>
        /// Each Tag must be a boxed int that is a valid index into _robotPath. Example: Tags 0 and
        /// 2 with TCP speeds 100 and 50 give a positive result, so the row tagged 2 sorts first.
        /// Equal speeds return 0.
        /// </summary>
        public int Compare(object x, object y)
        {
            int result = 0;
            DataGridViewRow rowX = (DataGridViewRow)x;
            DataGridViewRow rowY = (DataGridViewRow)y;
            RobotInstructionNode nodeX = _robotPath[(int)rowX.Tag];
            RobotInstructionNode nodeY = _robotPath[(int)rowY.Tag];
            result = nodeX.SpeedInfo.TCP.CompareTo(nodeY.SpeedInfo.TCP); // Ascending
            return result;
        }
    } 
}
