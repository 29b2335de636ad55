/*
 * Holds one tool height compensation entry (number, value and comment) that can be filled from a
 * grid row.
 */
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class ToolHeightCompItem
    {
        public int Number { get; set; }
        public double Value { get; set; }
        public string Comment { get; set; }

        public ToolHeightCompItem()
        { }

        public ToolHeightCompItem(int number, double value, string comment)
        {
            Number = number;
            Value = value;
            Comment = comment;
        }

        public ToolHeightCompItem(int number, double value)
            : this(number, value, string.Empty)
        { }

        /// <summary>
        /// Cells 0 and 1 are parsed with the current culture and throw on non-numeric or empty
        /// cells; an empty comment cell becomes an empty string.
        /// </summary>
        public void SetData(DataGridViewRow row)
        {
            Number = int.Parse(row.Cells[0].Value.ToString());
            Value = double.Parse(row.Cells[1].Value.ToString());
            object comment = row.Cells[2].Value;
            Comment = (comment != null) ? comment.ToString() : string.Empty;
        }
    }
}
