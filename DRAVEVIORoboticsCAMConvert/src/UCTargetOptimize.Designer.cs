namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class UCTargetOptimize
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._previewButton = new System.Windows.Forms.Button();
            this._confirmButton = new System.Windows.Forms.Button();
            this.m_grpZAxis = new System.Windows.Forms.GroupBox();
            this.m_lblZStep = new System.Windows.Forms.Label();
            this._zStepNum = new System.Windows.Forms.NumericUpDown();
            this.m_lblZAngleRange = new System.Windows.Forms.Label();
            this._zMaxNum = new System.Windows.Forms.NumericUpDown();
            this._zMinNum = new System.Windows.Forms.NumericUpDown();
            this.m_grpXAxis = new System.Windows.Forms.GroupBox();
            this.m_lblXStep = new System.Windows.Forms.Label();
            this._xStepNum = new System.Windows.Forms.NumericUpDown();
            this.m_lblXAngleRange = new System.Windows.Forms.Label();
            this._xMaxNum = new System.Windows.Forms.NumericUpDown();
            this._xMinNum = new System.Windows.Forms.NumericUpDown();
            this.m_grpAdvance = new DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox();
            this._dataGrid = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this.m_grpZAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._zStepNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMaxNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMinNum)).BeginInit();
            this.m_grpXAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._xStepNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMaxNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMinNum)).BeginInit();
            this.m_grpAdvance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _previewButton
            // 
            this._previewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._previewButton.Location = new System.Drawing.Point(128, 338);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(75, 23);
            this._previewButton.TabIndex = 0;
            this._previewButton.Text = "Optimize";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new System.EventHandler(this._previewButton_Click);
            // 
            // _confirmButton
            // 
            this._confirmButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._confirmButton.Enabled = false;
            this._confirmButton.Location = new System.Drawing.Point(209, 338);
            this._confirmButton.Name = "_confirmButton";
            this._confirmButton.Size = new System.Drawing.Size(75, 23);
            this._confirmButton.TabIndex = 1;
            this._confirmButton.Text = "Confirm";
            this._confirmButton.UseVisualStyleBackColor = true;
            this._confirmButton.Click += new System.EventHandler(this._confirmButton_Click);
            // 
            // m_grpZAxis
            // 
            this.m_grpZAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grpZAxis.Controls.Add(this.m_lblZStep);
            this.m_grpZAxis.Controls.Add(this._zStepNum);
            this.m_grpZAxis.Controls.Add(this.m_lblZAngleRange);
            this.m_grpZAxis.Controls.Add(this._zMaxNum);
            this.m_grpZAxis.Controls.Add(this._zMinNum);
            this.m_grpZAxis.Location = new System.Drawing.Point(7, 13);
            this.m_grpZAxis.Name = "m_grpZAxis";
            this.m_grpZAxis.Size = new System.Drawing.Size(267, 65);
            this.m_grpZAxis.TabIndex = 10;
            this.m_grpZAxis.TabStop = false;
            this.m_grpZAxis.Text = "z-axis rotation param";
            // 
            // m_lblZStep
            // 
            this.m_lblZStep.AutoSize = true;
            this.m_lblZStep.Location = new System.Drawing.Point(6, 20);
            this.m_lblZStep.Name = "m_lblZStep";
            this.m_lblZStep.Size = new System.Drawing.Size(54, 13);
            this.m_lblZStep.TabIndex = 6;
            this.m_lblZStep.Text = "step (deg)";
            // 
            // _zStepNum
            // 
            this._zStepNum.Location = new System.Drawing.Point(116, 16);
            this._zStepNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._zStepNum.Name = "_zStepNum";
            this._zStepNum.Size = new System.Drawing.Size(56, 20);
            this._zStepNum.TabIndex = 7;
            this._zStepNum.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // m_lblZAngleRange
            // 
            this.m_lblZAngleRange.AutoSize = true;
            this.m_lblZAngleRange.Location = new System.Drawing.Point(6, 41);
            this.m_lblZAngleRange.Name = "m_lblZAngleRange";
            this.m_lblZAngleRange.Size = new System.Drawing.Size(90, 13);
            this.m_lblZAngleRange.TabIndex = 5;
            this.m_lblZAngleRange.Text = "angle range (deg)";
            // 
            // _zMaxNum
            // 
            this._zMaxNum.Location = new System.Drawing.Point(182, 39);
            this._zMaxNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._zMaxNum.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this._zMaxNum.Name = "_zMaxNum";
            this._zMaxNum.Size = new System.Drawing.Size(56, 20);
            this._zMaxNum.TabIndex = 4;
            this._zMaxNum.Value = new decimal(new int[] { 180, 0, 0, 0 });
            // 
            // _zMinNum
            // 
            this._zMinNum.Location = new System.Drawing.Point(116, 39);
            this._zMinNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._zMinNum.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this._zMinNum.Name = "_zMinNum";
            this._zMinNum.Size = new System.Drawing.Size(56, 20);
            this._zMinNum.TabIndex = 4;
            this._zMinNum.Value = new decimal(new int[] { 180, 0, 0, -2147483648 });
            // 
            // m_grpXAxis
            // 
            this.m_grpXAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grpXAxis.Controls.Add(this.m_lblXStep);
            this.m_grpXAxis.Controls.Add(this._xStepNum);
            this.m_grpXAxis.Controls.Add(this.m_lblXAngleRange);
            this.m_grpXAxis.Controls.Add(this._xMaxNum);
            this.m_grpXAxis.Controls.Add(this._xMinNum);
            this.m_grpXAxis.Location = new System.Drawing.Point(7, 77);
            this.m_grpXAxis.Name = "m_grpXAxis";
            this.m_grpXAxis.Size = new System.Drawing.Size(267, 65);
            this.m_grpXAxis.TabIndex = 9;
            this.m_grpXAxis.TabStop = false;
            this.m_grpXAxis.Text = "x-axis rotation param";
            // 
            // m_lblXStep
            // 
            this.m_lblXStep.AutoSize = true;
            this.m_lblXStep.Location = new System.Drawing.Point(6, 19);
            this.m_lblXStep.Name = "m_lblXStep";
            this.m_lblXStep.Size = new System.Drawing.Size(54, 13);
            this.m_lblXStep.TabIndex = 6;
            this.m_lblXStep.Text = "step (deg)";
            // 
            // _xStepNum
            // 
            this._xStepNum.Location = new System.Drawing.Point(116, 15);
            this._xStepNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._xStepNum.Name = "_xStepNum";
            this._xStepNum.Size = new System.Drawing.Size(56, 20);
            this._xStepNum.TabIndex = 7;
            this._xStepNum.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // m_lblXAngleRange
            // 
            this.m_lblXAngleRange.AutoSize = true;
            this.m_lblXAngleRange.Location = new System.Drawing.Point(6, 40);
            this.m_lblXAngleRange.Name = "m_lblXAngleRange";
            this.m_lblXAngleRange.Size = new System.Drawing.Size(90, 13);
            this.m_lblXAngleRange.TabIndex = 5;
            this.m_lblXAngleRange.Text = "angle range (deg)";
            // 
            // _xMaxNum
            // 
            this._xMaxNum.Location = new System.Drawing.Point(182, 38);
            this._xMaxNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._xMaxNum.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this._xMaxNum.Name = "_xMaxNum";
            this._xMaxNum.Size = new System.Drawing.Size(56, 20);
            this._xMaxNum.TabIndex = 4;
            this._xMaxNum.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // _xMinNum
            // 
            this._xMinNum.Location = new System.Drawing.Point(116, 38);
            this._xMinNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._xMinNum.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this._xMinNum.Name = "_xMinNum";
            this._xMinNum.Size = new System.Drawing.Size(56, 20);
            this._xMinNum.TabIndex = 4;
            this._xMinNum.Value = new decimal(new int[] { 20, 0, 0, -2147483648 });
            // 
            // m_grpAdvance
            // 
            this.m_grpAdvance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grpAdvance.Collapsed = false;
            this.m_grpAdvance.CollapseHeight = 22;
            this.m_grpAdvance.Controls.Add(this.m_grpXAxis);
            this.m_grpAdvance.Controls.Add(this.m_grpZAxis);
            this.m_grpAdvance.Location = new System.Drawing.Point(4, 187);
            this.m_grpAdvance.Name = "m_grpAdvance";
            this.m_grpAdvance.Size = new System.Drawing.Size(280, 148);
            this.m_grpAdvance.TabIndex = 7;
            this.m_grpAdvance.TabStop = false;
            this.m_grpAdvance.Text = "Advanced Setting";
            this.m_grpAdvance.CollapseChanged += new DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox.OnCollapseChanged(this._advancedGroup_CollapseChanged);
            // 
            // _dataGrid
            // 
            this._dataGrid.AllowUserToAddRows = false;
            this._dataGrid.AllowUserToDeleteRows = false;
            this._dataGrid.AllowUserToResizeRows = false;
            this._dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._dataGrid.BackgroundColor = System.Drawing.Color.White;
            this._dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this._dataGrid.Location = new System.Drawing.Point(3, 3);
            this._dataGrid.Name = "_dataGrid";
            this._dataGrid.RowHeadersVisible = false;
            this._dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._dataGrid.ShowCellErrors = false;
            this._dataGrid.ShowCellToolTips = false;
            this._dataGrid.ShowEditingIcon = false;
            this._dataGrid.ShowRowErrors = false;
            this._dataGrid.Size = new System.Drawing.Size(281, 180);
            this._dataGrid.TabIndex = 9;
            this._dataGrid.Leave += new System.EventHandler(this._dataGrid_Leave);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.Width = 30;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "ErrorType";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Before";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 60;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "After";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Width = 60;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._progressBar.Location = new System.Drawing.Point(3, 412);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(281, 23);
            this._progressBar.TabIndex = 10;
            this._progressBar.Visible = false;
            // 
            // UCTargetOptimize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this.m_grpAdvance);
            this.Controls.Add(this._previewButton);
            this.Controls.Add(this._confirmButton);
            this.Controls.Add(this._dataGrid);
            this.Name = "UCTargetOptimize";
            this.Size = new System.Drawing.Size(287, 438);
            this.m_grpZAxis.ResumeLayout(false);
            this.m_grpZAxis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._zStepNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMaxNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMinNum)).EndInit();
            this.m_grpXAxis.ResumeLayout(false);
            this.m_grpXAxis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._xStepNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMaxNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMinNum)).EndInit();
            this.m_grpAdvance.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _confirmButton;
        private System.Windows.Forms.Label m_lblXAngleRange;
        private System.Windows.Forms.NumericUpDown _xMinNum;
        private System.Windows.Forms.NumericUpDown _xMaxNum;
        private System.Windows.Forms.Label m_lblXStep;
        private System.Windows.Forms.NumericUpDown _xStepNum;
        private System.Windows.Forms.GroupBox m_grpXAxis;
        private System.Windows.Forms.GroupBox m_grpZAxis;
        private System.Windows.Forms.Label m_lblZStep;
        private System.Windows.Forms.NumericUpDown _zStepNum;
        private System.Windows.Forms.Label m_lblZAngleRange;
        private System.Windows.Forms.NumericUpDown _zMaxNum;
        private System.Windows.Forms.NumericUpDown _zMinNum;
        private DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox m_grpAdvance;
        private System.Windows.Forms.DataGridView _dataGrid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.ProgressBar _progressBar;
    }
}
