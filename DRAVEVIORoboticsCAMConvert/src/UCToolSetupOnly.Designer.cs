namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class UCToolSetupOnly
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dataGridView_ToolMap = new System.Windows.Forms.DataGridView();
            this._ColumnCNCToolNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._ColumnToolData = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ToolMap)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dataGridView_ToolMap);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(257, 258);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // dataGridView_ToolMap
            // 
            this.dataGridView_ToolMap.AllowUserToAddRows = false;
            this.dataGridView_ToolMap.AllowUserToDeleteRows = false;
            this.dataGridView_ToolMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_ToolMap.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._ColumnCNCToolNum,
            this._ColumnToolData});
            this.dataGridView_ToolMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_ToolMap.Location = new System.Drawing.Point(2, 15);
            this.dataGridView_ToolMap.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridView_ToolMap.MultiSelect = false;
            this.dataGridView_ToolMap.Name = "dataGridView_ToolMap";
            this.dataGridView_ToolMap.RowTemplate.Height = 24;
            this.dataGridView_ToolMap.Size = new System.Drawing.Size(253, 241);
            this.dataGridView_ToolMap.TabIndex = 0;
            // 
            // _ColumnCNCToolNum
            // 
            this._ColumnCNCToolNum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._ColumnCNCToolNum.HeaderText = "CNC Tool number";
            this._ColumnCNCToolNum.Name = "_ColumnCNCToolNum";
            this._ColumnCNCToolNum.ReadOnly = true;
            this._ColumnCNCToolNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _ColumnToolData
            // 
            this._ColumnToolData.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._ColumnToolData.HeaderText = "Tooldata";
            this._ColumnToolData.Name = "_ColumnToolData";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(10, 262);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(56, 19);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(185, 262);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 19);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // UCToolSetupOnly
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCToolSetupOnly";
            this.Size = new System.Drawing.Size(257, 318);
            this.VisibleChanged += new System.EventHandler(this.UCToolSetupOnly_VisibleChanged);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ToolMap)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridView dataGridView_ToolMap;
        private System.Windows.Forms.DataGridViewTextBoxColumn _ColumnCNCToolNum;
        private System.Windows.Forms.DataGridViewComboBoxColumn _ColumnToolData;
    }
}
