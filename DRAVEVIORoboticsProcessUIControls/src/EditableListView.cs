using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A details ListView whose cells can be edited in place: a click on a cell of a column that
    /// has an edit control shows that control over the cell, and its text is written back to the
    /// sub-item when the control loses the focus or Enter is pressed (Escape cancels).
    /// </summary>
    public class EditableListView : ListView
    {
        private readonly Dictionary<int, Control> _editControls = new Dictionary<int, Control>();
        private Control _editControl;
        private ListViewItem _editItem;
        private int _editColumn = -1;

        public EditableListView()
        {
            this.View = View.Details;
            this.FullRowSelect = true;
        }

        /// <summary>
        /// Makes the given control the editor of the cells of the given column. The control
        /// becomes a hidden child of the list and is shown only while a cell is edited.
        /// </summary>
        public void SetEditControlOfColumn(Control control, int column)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            Control old;
            if (_editControls.TryGetValue(column, out old) && old != control)
                Unhook(old);
            _editControls[column] = control;
            control.Visible = false;
            if (control.Parent != this)
                this.Controls.Add(control);
            control.Leave -= EditControl_Leave;
            control.Leave += EditControl_Leave;
            control.KeyDown -= EditControl_KeyDown;
            control.KeyDown += EditControl_KeyDown;
        }

        private void Unhook(Control control)
        {
            control.Leave -= EditControl_Leave;
            control.KeyDown -= EditControl_KeyDown;
            control.Visible = false;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;
            ListViewItem item = this.GetItemAt(e.X, e.Y);
            if (item == null)
                return;
            Rectangle cell;
            int column = ColumnAt(item, e.X, out cell);
            Control control;
            if (column >= 0 && _editControls.TryGetValue(column, out control))
                BeginEdit(item, column, control, cell);
        }

        /// <summary>
        /// The column under x in the row of the item, found from the column widths in display
        /// order, with the cell rectangle; -1 when x is right of the last column.
        /// </summary>
        private int ColumnAt(ListViewItem item, int x, out Rectangle cell)
        {
            Rectangle row = item.GetBounds(ItemBoundsPortion.Entire);
            ColumnHeader[] ordered = new ColumnHeader[this.Columns.Count];
            foreach (ColumnHeader header in this.Columns)
            {
                int display = header.DisplayIndex;
                if (display < 0 || display >= ordered.Length || ordered[display] != null)
                    display = Array.IndexOf(ordered, null);
                ordered[display] = header;
            }
            int left = row.Left;
            foreach (ColumnHeader header in ordered)
            {
                if (x >= left && x < left + header.Width)
                {
                    cell = new Rectangle(left, row.Top, header.Width, row.Height);
                    return header.Index;
                }
                left += header.Width;
            }
            cell = Rectangle.Empty;
            return -1;
        }

        private void BeginEdit(ListViewItem item, int column, Control control, Rectangle cell)
        {
            EndEdit(true);
            // A row shorter than the column count gets the missing sub-items first.
            while (item.SubItems.Count <= column)
                item.SubItems.Add(string.Empty);

            _editItem = item;
            _editColumn = column;
            _editControl = control;

            string text = item.SubItems[column].Text;
            ComboBox combo = control as ComboBox;
            if (combo != null && combo.DropDownStyle == ComboBoxStyle.DropDownList)
                combo.SelectedIndex = combo.FindStringExact(text);
            else
                control.Text = text;

            int height = System.Math.Max(cell.Height, control.Height);
            control.Bounds = new Rectangle(cell.Left, cell.Top, cell.Width, height);
            control.Visible = true;
            control.BringToFront();
            control.Focus();
        }

        /// <summary>
        /// Hides the edit control; with commit, its text first goes to the edited sub-item.
        /// </summary>
        private void EndEdit(bool commit)
        {
            if (_editItem == null)
                return;
            ListViewItem item = _editItem;
            Control control = _editControl;
            int column = _editColumn;
            // Cleared first: hiding the focused control raises Leave again.
            _editItem = null;
            _editControl = null;
            _editColumn = -1;

            if (commit && item.ListView == this && column < item.SubItems.Count)
                item.SubItems[column].Text = control.Text;
            control.Visible = false;
        }

        private void EditControl_Leave(object sender, EventArgs e)
        {
            if (sender == _editControl)
                EndEdit(true);
        }

        private void EditControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender != _editControl)
                return;
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                EndEdit(e.KeyCode == Keys.Enter);
                e.Handled = true;
                e.SuppressKeyPress = true;
                this.Focus();
            }
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            // The editor no longer covers its cell.
            EndEdit(true);
        }

        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            base.OnColumnReordered(e);
            EndEdit(true);
        }
    }
}
