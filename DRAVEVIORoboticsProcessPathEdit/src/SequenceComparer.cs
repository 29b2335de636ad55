/*
 * Orders DataGridViewRow objects ascending by the integer held in each row's Tag.
 */
namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>
    /// Custom comparer according to Sequence
    /// </summary>
    public class SequenceComparer : IComparer
    {
        public SequenceComparer()
        {
        }

        /// <summary>
        /// Each Tag must hold a boxed int. With Tags 3 and 5 the result is negative, so the row
        /// tagged 3 comes first.
        /// </summary>
        public int Compare(object x, object y)
        {
            int iX = (int)((x as DataGridViewRow).Tag);
            int iY = (int)((y as DataGridViewRow).Tag);
            return iX.CompareTo(iY); // Ascending
        }
    }
}
