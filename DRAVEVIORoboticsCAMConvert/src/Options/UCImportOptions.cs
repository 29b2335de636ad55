/*
 * Edits the import options held in a CCOptions object: whether operations are merged while CNC
 * code is imported, the minimum point count for that merge, and the list of tool height
 * compensation entries for G43. The constructor copies the merge flag, the point count and every
 * ToolHeightCompItem into the controls. Grid edits are checked row by row and written straight
 * into the constructor's list as each row is left. The merge settings reach an options object only
 * when Save is called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    /// <summary>
    /// Tool height compensation setting panel for G43 command
    /// </summary>
    public class UCImportOptions : UserControl, IUCContentOption
    {
        //Compensation options
        private CCOptions _options;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Row i of this grid stands for ToolHeightCompList[i]. Rows are added in list order, users
        /// cannot delete rows and no column sorts, so the indexes stay aligned.
        /// </summary>
        private System.Windows.Forms.DataGridView _thcDataGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column10;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column11;
        private System.Windows.Forms.TextBox _minTargetCountText;
        private System.Windows.Forms.Label _minTargetCountLabel;
        private System.Windows.Forms.CheckBox _mergeCheck;
        private System.Windows.Forms.GroupBox groupBox2;

        /// <summary>
        /// Constructor of UCImportOptions
        /// </summary>
        /// <param name="options"></param>
        public UCImportOptions(CCOptions options)
        {
            InitializeComponent();
            _options = options;

            _options = options;
            _mergeCheck.Checked = _options.MergeOperationEnabled;
            _minTargetCountText.Text = _options.MinPoints.ToString();
            
            // This must run after InitializeComponent, which creates the three grid columns that
            // the rows are added into.
            InitToolHeightCompensation();
        }

        /// <summary>
        /// save the changed options
        /// </summary>
        /// <param name="options"></param>
        public void Save(CCOptions options)
        {
            int result = 0;

            // The point count is only read and checked while merging is enabled. With merging off,
            // the text box is ignored and MinPoints keeps its old value.
            if (_mergeCheck.Checked)
            {
                if (!int.TryParse(_minTargetCountText.Text, out result))
                {
                    MessageBox.Show(Resources.TXT_WARNING_MIN_POINT_ERROR);
                    // Returning here leaves both MinPoints and MergeOperationEnabled unchanged, so
                    // a rejected entry saves neither setting.
                    return;
                }
                // Counts below 100 are rejected: "80" parses but fails here, while "100" is
                // accepted.
                if (result < 100)
                {
                    MessageBox.Show(Resources.TXT_WARNING_MIN_POINT_INVALID);
                    return;
                }

                options.MinPoints = result;
            }

            options.MergeOperationEnabled = _mergeCheck.Checked;
        }

        /// <summary>
        /// Initialize the data grid view of tool height compensation
        /// </summary>
        private void InitToolHeightCompensation()
        {
            // Fill the grid with the prodata
            foreach (ToolHeightCompItem item in _options.ToolHeightCompList)
            {
                // The column order is number, value, comment. Numbers are shown as plain numbers,
                // so tool 12 appears as "12".
                object[] list = new object[3];
                list[0] = item.Number.ToString();
                list[1] = item.Value;
                list[2] = item.Comment;
                _thcDataGrid.Rows.Add(list);
            }
        }

        /// <summary>
        /// Judge wether the given tool number is duplicated
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        private bool HasDuplicatedToolNumber(int rowIndex, int number)
        {
            // Scans the compensation list, not the grid, and skips the entry at rowIndex because
            // that entry is the row being edited. A new row's index equals the list count, so it
            // is compared with every entry.
            for (int i = 0; i < _options.ToolHeightCompList.Count; i++)
            {
                if ((i != rowIndex) && (_options.ToolHeightCompList[i].Number == number))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Judge whether the given data can parse to a number not less than 0
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private bool IsCellValueGEZero(DataGridViewCell cell)
        {
            double result = 0;

            // A null cell fails. Otherwise the text must parse as a double of zero or more, so "0"
            // and "2.5" pass and "-1" or "abc" fail.
            return (cell.Value != null) && double.TryParse(cell.Value.ToString(), out result) && result >= 0;
        }

        /// <summary>
        /// Row validation of data grid view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _thcDataGrid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewRow row = _thcDataGrid.Rows[e.RowIndex];
            string wrongMessage = null;
            int toolNumber;

            // Only rows the user edited are checked and stored; leaving an untouched row changes
            // nothing.
            if (_thcDataGrid.IsCurrentRowDirty)
            {
                //validate tool number.
                if (!IsCellValueGEZero(row.Cells[0]) || !int.TryParse(row.Cells[0].Value.ToString(), out toolNumber))
                {
                    // Reached when the tool number cell is empty, negative or not a whole number:
                    // "2.5" parses as a double but not as an int.
                    wrongMessage = "Invalid tool number";
                }
                else if (HasDuplicatedToolNumber(e.RowIndex, toolNumber))
                {
                    wrongMessage = "Duplicated tool number";
                }
                //validate tool height compensation value.
                else if (!IsCellValueGEZero(row.Cells[1]))
                {
                    wrongMessage = "Invalid value format";
                }
                if (wrongMessage != null)
                {
                    MessageBox.Show(wrongMessage);
                    //do not accept this inuput! user can correct his input!
                    e.Cancel = true;
                    return;
                }

                ToolHeightCompItem thcItem = null;
                // An index inside the list updates the matching item in place. The grid's new row
                // has an index equal to the list count, so a checked new row is appended as a new
                // ToolHeightCompItem.
                if (e.RowIndex < _options.ToolHeightCompList.Count)
                {
                    thcItem = _options.ToolHeightCompList[e.RowIndex];
                    thcItem.SetData(row);
                }
                else
                {
                    thcItem = new ToolHeightCompItem();
                    thcItem.SetData(row);
                    _options.ToolHeightCompList.Add(thcItem);
                }
            }

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>	
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region For Designer

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._thcDataGrid = new System.Windows.Forms.DataGridView();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._minTargetCountText = new System.Windows.Forms.TextBox();
            this._minTargetCountLabel = new System.Windows.Forms.Label();
            this._mergeCheck = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._thcDataGrid)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._thcDataGrid);
            this.groupBox1.Location = new System.Drawing.Point(4, 88);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(401, 252);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Tool height  compensation settings for G43";
            // 
            // _thcDataGrid
            // 
            this._thcDataGrid.AllowUserToDeleteRows = false;
            this._thcDataGrid.AllowUserToResizeColumns = false;
            this._thcDataGrid.AllowUserToResizeRows = false;
            this._thcDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._thcDataGrid.BackgroundColor = System.Drawing.Color.White;
            this._thcDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._thcDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column4,
            this.Column10,
            this.Column11});
            this._thcDataGrid.Location = new System.Drawing.Point(11, 21);
            this._thcDataGrid.Name = "_thcDataGrid";
            this._thcDataGrid.Size = new System.Drawing.Size(380, 219);
            this._thcDataGrid.TabIndex = 0;
            this._thcDataGrid.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this._thcDataGrid_RowValidating);
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Number";
            this.Column4.Name = "Column4";
            this.Column4.Width = 60;
            this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column10
            // 
            this.Column10.HeaderText = "Value(mm)";
            this.Column10.Name = "Column10";
            this.Column10.Width = 60;
            this.Column10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column11
            // 
            this.Column11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column11.HeaderText = "Comment";
            this.Column11.Name = "Column11";
            this.Column11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _minTargetCountText
            // 
            this._minTargetCountText.Location = new System.Drawing.Point(310, 47);
            this._minTargetCountText.Name = "_minTargetCountText";
            this._minTargetCountText.Size = new System.Drawing.Size(79, 20);
            this._minTargetCountText.TabIndex = 4;
            // 
            // _minTargetCountLabel
            // 
            this._minTargetCountLabel.AutoSize = true;
            this._minTargetCountLabel.Location = new System.Drawing.Point(6, 50);
            this._minTargetCountLabel.Name = "_minTargetCountLabel";
            this._minTargetCountLabel.Size = new System.Drawing.Size(298, 13);
            this._minTargetCountLabel.TabIndex = 3;
            this._minTargetCountLabel.Text = "Merge 2 operations in case that targets number is smaller than";
            // 
            // _mergeCheck
            // 
            this._mergeCheck.AutoSize = true;
            this._mergeCheck.Location = new System.Drawing.Point(10, 25);
            this._mergeCheck.Name = "_mergeCheck";
            this._mergeCheck.Size = new System.Drawing.Size(232, 17);
            this._mergeCheck.TabIndex = 6;
            this._mergeCheck.Text = "Merge operation during importing CNC code";
            this._mergeCheck.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this._mergeCheck);
            this.groupBox2.Controls.Add(this._minTargetCountLabel);
            this.groupBox2.Controls.Add(this._minTargetCountText);
            this.groupBox2.Location = new System.Drawing.Point(4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(401, 79);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Operation Mergement in importing";
            // 
            // UCImportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "UCImportOptions";
            this.Size = new System.Drawing.Size(411, 350);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._thcDataGrid)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
