using System;
using System.ComponentModel;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    /// <summary>
    /// Speed info options GUI, for basic user
    /// </summary>
    public class UCSpeedInfoBasic : UserControl, IUCContentOption
    {
        CCOptions _options;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Row i of this grid stands for CustomSpeedList[i]. Validation, update and deletion all
        /// index the list by grid row.
        /// </summary>
        private DataGridView _speedDataGrid;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column9;

        /// <summary>
        /// Constructor of UCSpeedInfoBasic
        /// </summary>
        /// <param name="options">current options</param>
        public UCSpeedInfoBasic(CCOptions options)
        {
            InitializeComponent();
            Init(options);
        }

        /// <summary>
        /// Initialize the info speed dynamic edit control
        /// </summary>
        /// <param name="options"></param>
        private void Init(CCOptions options)
        {
            _options = options;

            // Rows must keep the list order, so header clicks do not sort the grid.
            foreach (DataGridViewColumn column in _speedDataGrid.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            foreach(Speedinfo item in options.CustomSpeedList)
            {
                object[] list = new object[5];
                list[0] = item.Name;
                //For system speeds, the data is not shown
                if (item.isSystem)
                {
                    list[1] = string.Empty;
                    list[2] = string.Empty;
                    list[3] = string.Empty;
                    list[4] = string.Empty;                                      
                }
                else
                {
                    list[1] = item.TCP.ToString();
                    list[2] = item.Ori.ToString();
                    list[3] = item.Leax.ToString();
                    list[4] = item.Reax.ToString();
                }
                _speedDataGrid.Rows.Add(list);
            }
        }

        /// <summary>
        /// save all changed options
        /// </summary>
        /// <param name="option"></param>
        public void Save(CCOptions option)
        {
            //nothing to save, because it has been saved to the _options.CustomSpeedlist in realtime
        }

        /// <summary>
        /// Judge the given data grid view row is empty or not
        /// </summary>
        /// <param name="row"></param>
        /// <returns>True, if data grid view row is empty</returns>
        private bool IsEmptyRow(DataGridViewRow row)
        {
            // Any non-null cell value, even an empty string, makes the row count as not empty.
            bool result = true;
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Value != null)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Judge whether the given name is duplicated
        /// </summary>
        /// <param name="rowIndex">row index to be checked</param>
        /// <param name="name"></param>
        /// <returns>True,if the speed item list has duplicated name</returns>
        private bool HasDuplicatedNameInSpeedList(int rowIndex, string name)
        {
            for (int i = 0; i < _options.CustomSpeedList.Count; i++)
            {
                // Names are compared case-sensitively. The row's own index is skipped, so an
                // unchanged name is not counted as its own duplicate.
                if ((i != rowIndex) && (_options.CustomSpeedList[i].Name == name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Judge whether the given data can parse to a number greater than 0
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private bool IsCellValueGTZero(DataGridViewCell cell)
        {
            double result = 0;

            // Zero and negative values fail, and so do null and text that does not parse in the
            // current culture.
            return ((cell.Value != null) && (double.TryParse(cell.Value.ToString(), out result)) && (result > 0));
        }

        /// <summary>
        /// rowValidating of data grid view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _speedDataGrid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Checks run in this order: name syntax, duplicate name, TCP, Ori, Leax, Reax. Only
            // the first failure is shown. A null name fails before RASyntaxChecker is called, and
            // any non-empty result from the checker rejects the name.
            DataGridViewRow row = _speedDataGrid.Rows[e.RowIndex];
            String wrongMessage = null;

            // new item may be empty, only update the item when they are dirty and not empty
            if (_speedDataGrid.IsCurrentRowDirty)
            {
                //validate speed name.Only Characters and Digits are allowed, otherwise there will an add-in exception
                if ((row.Cells[0].Value == null)||(RASyntaxChecker.Check(InputType.ProgramName, row.Cells[0].Value.ToString()) != string.Empty))
                {
                    wrongMessage = Resources.EXPORT_SPEED_NAME_ERROR;
                }
                else if (HasDuplicatedNameInSpeedList(e.RowIndex, row.Cells[0].Value.ToString()))
                {
                    wrongMessage = Resources.EXPORT_SPEED_NAME_SAME;
                }
                //validate tcp value
                else if (!IsCellValueGTZero(row.Cells[1]))
                {
                    wrongMessage = Resources.EXPORT_SPEED_TCP_ERROR;
                }
                //validate Ori value
                else if (!IsCellValueGTZero(row.Cells[2]))
                {
                    wrongMessage = Resources.EXPORT_SPEED_ORI_ERROR;
                }
                //validate Leax value
                else if (!IsCellValueGTZero(row.Cells[3]))
                {
                    wrongMessage = Resources.EXPORT_SPEED_LEAX_ERROR;
                }
                //validate Reax value
                else if (!IsCellValueGTZero(row.Cells[4]))
                {
                    wrongMessage = Resources.EXPORT_SPEED_REAX_ERROR;
                }
                
                //invalid values detected
                if (wrongMessage != null)
                {
                    MessageBox.Show(wrongMessage);
                    //do not accept this inuput! user can correct his input!
                    e.Cancel = true;
                    return;
                }

                // An index past the end of the list is the grid's new row, so a new Speedinfo is
                // appended. Otherwise the item at the same index is updated in place.
                Speedinfo speedItem = null;
                //user update current item
                if (e.RowIndex < _options.CustomSpeedList.Count)
                {
                    speedItem = _options.CustomSpeedList[e.RowIndex];
                    speedItem.SetData(row);
                }
                //user add new item
                else
                {
                    speedItem = new Speedinfo();
                    speedItem.SetData(row);
                    _options.CustomSpeedList.Add(speedItem);
                }
            }
        }

        /// <summary>
        /// UserDeletingRow event of data grid view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _speedDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Removing the same index keeps the list aligned with the grid rows after the
            // deletion.
            _options.CustomSpeedList.RemoveAt(e.Row.Index);
        }
        private void _speedDataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv == null)
            {
                return;
            }
            DataGridViewRow row = dgv.Rows[e.RowIndex];
            if(row.IsNewRow)
            {
                // The new row gets the first free name in the sequence vNC_UDSPEED0, vNC_UDSPEED1
                // and so on. For example, with 0 and 1 taken it becomes vNC_UDSPEED2. Only items
                // already in the list are checked, not rows still being edited.
                string name = string.Empty;
                int i = 0;
                while (true)
                {
                    name = "vNC_UDSPEED" + i;
                    if (!_options.CustomSpeedList.Exists(item => item.Name == name))
                    {
                        break;
                    }
                    ++i;
                }
                row.Cells[0].Value = name;
                // The defaults are strings, so they go through the same parsing as typed input:
                // TCP 50, Ori 100, Leax 5000, Reax 50.
                row.Cells[1].Value = "50";
                row.Cells[2].Value = "100";
                row.Cells[3].Value = "5000";
                row.Cells[4].Value = "50";
                // Marking the cell dirty makes IsCurrentRowDirty true. RowValidating then checks
                // and stores the prefilled row even if the user types nothing.
                dgv.NotifyCurrentCellDirty(true);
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
            this._speedDataGrid = new System.Windows.Forms.DataGridView();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._speedDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _speedDataGrid
            // 
            this._speedDataGrid.AllowUserToResizeRows = false;
            this._speedDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._speedDataGrid.BackgroundColor = System.Drawing.Color.White;
            this._speedDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._speedDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column5,
            this.Column6,
            this.Column7,
            this.Column8,
            this.Column9});
            this._speedDataGrid.Location = new System.Drawing.Point(3, 3);
            this._speedDataGrid.Name = "_speedDataGrid";
            this._speedDataGrid.RowHeadersWidth = 36;
            this._speedDataGrid.Size = new System.Drawing.Size(420, 260);
            this._speedDataGrid.TabIndex = 37;
            this._speedDataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._speedDataGrid_CellEnter);
            this._speedDataGrid.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this._speedDataGrid_RowValidating);
            this._speedDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this._speedDataGrid_UserDeletingRow);
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.HeaderText = "Name";
            this.Column5.Name = "Column5";
            // 
            // Column6
            // 
            this.Column6.HeaderText = "TCP";
            this.Column6.Name = "Column6";
            this.Column6.Width = 60;
            // 
            // Column7
            // 
            this.Column7.HeaderText = "Ori";
            this.Column7.Name = "Column7";
            this.Column7.Width = 60;
            // 
            // Column8
            // 
            this.Column8.HeaderText = "Leax";
            this.Column8.Name = "Column8";
            this.Column8.Width = 60;
            // 
            // Column9
            // 
            this.Column9.HeaderText = "Reax";
            this.Column9.Name = "Column9";
            this.Column9.Width = 60;
            // 
            // UCSpeedInfoBasic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._speedDataGrid);
            this.Name = "UCSpeedInfoBasic";
            this.Size = new System.Drawing.Size(426, 266);
            ((System.ComponentModel.ISupportInitialize)(this._speedDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
 
        #endregion
    }

}
