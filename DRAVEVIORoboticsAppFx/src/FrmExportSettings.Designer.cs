namespace DRAVEVIO.Robotics.AppFx
{
    partial class FrmExportSettings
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_btnEditZone = new System.Windows.Forms.Button();
            this.m_cmbZone = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_grpWobjTooldata = new System.Windows.Forms.GroupBox();
            this.m_cboxShowtool = new System.Windows.Forms.CheckBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_gprGeneralSettings = new System.Windows.Forms.GroupBox();
            this.m_grpFolder = new System.Windows.Forms.GroupBox();
            this.m_txtRoutineName = new System.Windows.Forms.TextBox();
            this.m_txtModuleName = new System.Windows.Forms.TextBox();
            this.m_lblMainRoutine = new System.Windows.Forms.Label();
            this.m_lblMainModule = new System.Windows.Forms.Label();
            this.m_txtFolder = new System.Windows.Forms.TextBox();
            this.m_lblExportFolder = new System.Windows.Forms.Label();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_grpAdvancedSettings = new DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox();
            this.m_grpSplitting = new System.Windows.Forms.GroupBox();
            this.m_cmbMaxType = new System.Windows.Forms.ComboBox();
            this.m_txtMax = new System.Windows.Forms.TextBox();
            this.m_cboxSplit = new System.Windows.Forms.CheckBox();
            this.m_labMaxUnit = new System.Windows.Forms.Label();
            this.m_grpTemplateLibrary = new System.Windows.Forms.GroupBox();
            this.m_CmbTemplate = new System.Windows.Forms.ComboBox();
            this.m_btnDetail = new System.Windows.Forms.Button();
            this.m_lblActiveTemplate = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.m_grpWobjTooldata.SuspendLayout();
            this.m_gprGeneralSettings.SuspendLayout();
            this.m_grpFolder.SuspendLayout();
            this.m_grpAdvancedSettings.SuspendLayout();
            this.m_grpSplitting.SuspendLayout();
            this.m_grpTemplateLibrary.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_btnEditZone);
            this.groupBox2.Controls.Add(this.m_cmbZone);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(7, 201);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(443, 48);
            this.groupBox2.TabIndex = 31;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Zone";
            // 
            // m_btnEditZone
            // 
            this.m_btnEditZone.Location = new System.Drawing.Point(370, 17);
            this.m_btnEditZone.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnEditZone.Name = "m_btnEditZone";
            this.m_btnEditZone.Size = new System.Drawing.Size(50, 20);
            this.m_btnEditZone.TabIndex = 28;
            this.m_btnEditZone.Text = "Edit";
            this.m_btnEditZone.UseVisualStyleBackColor = true;
            this.m_btnEditZone.Click += new System.EventHandler(this.m_btnEditZone_Click);
            // 
            // m_cmbZone
            // 
            this.m_cmbZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbZone.FormattingEnabled = true;
            this.m_cmbZone.Items.AddRange(new object[] {
            "z0",
            "z1",
            "z5",
            "z10",
            "z15",
            "z20",
            "z30",
            "z40",
            "z50",
            "z60",
            "z80",
            "z100",
            "z150",
            "z200"});
            this.m_cmbZone.Location = new System.Drawing.Point(135, 17);
            this.m_cmbZone.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbZone.Name = "m_cmbZone";
            this.m_cmbZone.Size = new System.Drawing.Size(209, 21);
            this.m_cmbZone.TabIndex = 18;
            this.m_cmbZone.SelectedIndexChanged += new System.EventHandler(this.m_cmbZone_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 20);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "Zone";
            // 
            // m_grpWobjTooldata
            // 
            this.m_grpWobjTooldata.Controls.Add(this.m_cboxShowtool);
            this.m_grpWobjTooldata.Location = new System.Drawing.Point(7, 154);
            this.m_grpWobjTooldata.Margin = new System.Windows.Forms.Padding(2);
            this.m_grpWobjTooldata.Name = "m_grpWobjTooldata";
            this.m_grpWobjTooldata.Padding = new System.Windows.Forms.Padding(2);
            this.m_grpWobjTooldata.Size = new System.Drawing.Size(443, 41);
            this.m_grpWobjTooldata.TabIndex = 30;
            this.m_grpWobjTooldata.TabStop = false;
            this.m_grpWobjTooldata.Text = "Wobj&&Tooldata";
            // 
            // m_cboxShowtool
            // 
            this.m_cboxShowtool.AutoSize = true;
            this.m_cboxShowtool.Location = new System.Drawing.Point(15, 15);
            this.m_cboxShowtool.Margin = new System.Windows.Forms.Padding(2);
            this.m_cboxShowtool.Name = "m_cboxShowtool";
            this.m_cboxShowtool.Size = new System.Drawing.Size(156, 17);
            this.m_cboxShowtool.TabIndex = 23;
            this.m_cboxShowtool.Text = "Export Tool and workobject";
            this.m_cboxShowtool.UseVisualStyleBackColor = true;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(354, 362);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(50, 21);
            this.m_btnOK.TabIndex = 1;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_settingButton_Click);
            // 
            // m_gprGeneralSettings
            // 
            this.m_gprGeneralSettings.BackColor = System.Drawing.SystemColors.Control;
            this.m_gprGeneralSettings.Controls.Add(this.m_grpFolder);
            this.m_gprGeneralSettings.Controls.Add(this.groupBox2);
            this.m_gprGeneralSettings.Controls.Add(this.m_grpWobjTooldata);
            this.m_gprGeneralSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_gprGeneralSettings.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_gprGeneralSettings.Location = new System.Drawing.Point(9, 10);
            this.m_gprGeneralSettings.Margin = new System.Windows.Forms.Padding(2);
            this.m_gprGeneralSettings.Name = "_groupGeneralSettings";
            this.m_gprGeneralSettings.Padding = new System.Windows.Forms.Padding(2);
            this.m_gprGeneralSettings.Size = new System.Drawing.Size(454, 259);
            this.m_gprGeneralSettings.TabIndex = 0;
            this.m_gprGeneralSettings.TabStop = false;
            this.m_gprGeneralSettings.Text = "Output File";
            // 
            // m_grpFolder
            // 
            this.m_grpFolder.Controls.Add(this.m_txtRoutineName);
            this.m_grpFolder.Controls.Add(this.m_txtModuleName);
            this.m_grpFolder.Controls.Add(this.m_lblMainRoutine);
            this.m_grpFolder.Controls.Add(this.m_lblMainModule);
            this.m_grpFolder.Controls.Add(this.m_txtFolder);
            this.m_grpFolder.Controls.Add(this.m_lblExportFolder);
            this.m_grpFolder.Location = new System.Drawing.Point(7, 17);
            this.m_grpFolder.Margin = new System.Windows.Forms.Padding(2);
            this.m_grpFolder.Name = "m_grpFolder";
            this.m_grpFolder.Padding = new System.Windows.Forms.Padding(2);
            this.m_grpFolder.Size = new System.Drawing.Size(443, 132);
            this.m_grpFolder.TabIndex = 31;
            this.m_grpFolder.TabStop = false;
            this.m_grpFolder.Text = "Folder && Main file name";
            // 
            // m_txtRoutineName
            // 
            this.m_txtRoutineName.Location = new System.Drawing.Point(135, 67);
            this.m_txtRoutineName.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtRoutineName.Name = "m_txtRoutineName";
            this.m_txtRoutineName.Size = new System.Drawing.Size(286, 20);
            this.m_txtRoutineName.TabIndex = 33;
            // 
            // m_txtModuleName
            // 
            this.m_txtModuleName.Location = new System.Drawing.Point(135, 29);
            this.m_txtModuleName.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtModuleName.Name = "m_txtModuleName";
            this.m_txtModuleName.Size = new System.Drawing.Size(286, 20);
            this.m_txtModuleName.TabIndex = 32;
            this.m_txtModuleName.TextChanged += new System.EventHandler(this.m_txtModuleName_TextChanged);
            // 
            // m_lblMainRoutine
            // 
            this.m_lblMainRoutine.AutoSize = true;
            this.m_lblMainRoutine.Location = new System.Drawing.Point(10, 69);
            this.m_lblMainRoutine.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblMainRoutine.Name = "m_lblMainRoutine";
            this.m_lblMainRoutine.Size = new System.Drawing.Size(101, 13);
            this.m_lblMainRoutine.TabIndex = 31;
            this.m_lblMainRoutine.Text = "Main Routine Name";
            // 
            // m_lblMainModule
            // 
            this.m_lblMainModule.AutoSize = true;
            this.m_lblMainModule.Location = new System.Drawing.Point(10, 32);
            this.m_lblMainModule.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblMainModule.Name = "m_lblMainModule";
            this.m_lblMainModule.Size = new System.Drawing.Size(99, 13);
            this.m_lblMainModule.TabIndex = 30;
            this.m_lblMainModule.Text = "Main Module Name";
            // 
            // m_txtFolder
            // 
            this.m_txtFolder.Location = new System.Drawing.Point(135, 106);
            this.m_txtFolder.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtFolder.Name = "m_txtFolder";
            this.m_txtFolder.ReadOnly = true;
            this.m_txtFolder.Size = new System.Drawing.Size(286, 20);
            this.m_txtFolder.TabIndex = 23;
            // 
            // m_lblExportFolder
            // 
            this.m_lblExportFolder.AutoSize = true;
            this.m_lblExportFolder.Location = new System.Drawing.Point(10, 106);
            this.m_lblExportFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblExportFolder.Name = "m_lblExportFolder";
            this.m_lblExportFolder.Size = new System.Drawing.Size(66, 13);
            this.m_lblExportFolder.TabIndex = 29;
            this.m_lblExportFolder.Text = "Export folder";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(411, 362);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(50, 21);
            this.m_btnCancel.TabIndex = 30;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_grpAdvancedSettings
            // 
            this.m_grpAdvancedSettings.Collapsed = true;
            this.m_grpAdvancedSettings.CollapseHeight = 22;
            this.m_grpAdvancedSettings.Controls.Add(this.m_grpSplitting);
            this.m_grpAdvancedSettings.Location = new System.Drawing.Point(9, 334);
            this.m_grpAdvancedSettings.Margin = new System.Windows.Forms.Padding(2);
            this.m_grpAdvancedSettings.Name = "_groupAdvancedSettings";
            this.m_grpAdvancedSettings.Padding = new System.Windows.Forms.Padding(2);
            this.m_grpAdvancedSettings.Size = new System.Drawing.Size(454, 18);
            this.m_grpAdvancedSettings.TabIndex = 29;
            this.m_grpAdvancedSettings.TabStop = false;
            this.m_grpAdvancedSettings.Text = "Advanced Settings";
            // 
            // m_grpSplitting
            // 
            this.m_grpSplitting.Controls.Add(this.m_cmbMaxType);
            this.m_grpSplitting.Controls.Add(this.m_txtMax);
            this.m_grpSplitting.Controls.Add(this.m_cboxSplit);
            this.m_grpSplitting.Controls.Add(this.m_labMaxUnit);
            this.m_grpSplitting.Location = new System.Drawing.Point(4, 17);
            this.m_grpSplitting.Margin = new System.Windows.Forms.Padding(2);
            this.m_grpSplitting.Name = "groupBox4";
            this.m_grpSplitting.Padding = new System.Windows.Forms.Padding(2);
            this.m_grpSplitting.Size = new System.Drawing.Size(446, 72);
            this.m_grpSplitting.TabIndex = 23;
            this.m_grpSplitting.TabStop = false;
            this.m_grpSplitting.Text = "Splitting Method";
            // 
            // m_cmbMaxType
            // 
            this.m_cmbMaxType.AutoCompleteCustomSource.AddRange(new string[] {
            "Max Line",
            "Max Size"});
            this.m_cmbMaxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbMaxType.FormattingEnabled = true;
            this.m_cmbMaxType.Items.AddRange(new object[] {
            "Max Line",
            "Max Size"});
            this.m_cmbMaxType.Location = new System.Drawing.Point(15, 39);
            this.m_cmbMaxType.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbMaxType.Name = "m_cmbMaxType";
            this.m_cmbMaxType.Size = new System.Drawing.Size(66, 21);
            this.m_cmbMaxType.TabIndex = 14;
            this.m_cmbMaxType.SelectedIndexChanged += new System.EventHandler(this.m_cmbMaxType_SelectedIndexChanged);
            // 
            // m_txtMax
            // 
            this.m_txtMax.Location = new System.Drawing.Point(137, 39);
            this.m_txtMax.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtMax.Name = "m_txtMax";
            this.m_txtMax.Size = new System.Drawing.Size(209, 20);
            this.m_txtMax.TabIndex = 12;
            // 
            // m_cboxSplit
            // 
            this.m_cboxSplit.AutoSize = true;
            this.m_cboxSplit.Location = new System.Drawing.Point(15, 15);
            this.m_cboxSplit.Margin = new System.Windows.Forms.Padding(2);
            this.m_cboxSplit.Name = "m_cboxSplit";
            this.m_cboxSplit.Size = new System.Drawing.Size(179, 17);
            this.m_cboxSplit.TabIndex = 22;
            this.m_cboxSplit.Text = "Auto split huge RAPID operation";
            this.m_cboxSplit.UseVisualStyleBackColor = true;
            this.m_cboxSplit.CheckedChanged += new System.EventHandler(this.m_cboxSplit_CheckedChanged);
            // 
            // m_labMaxUnit
            // 
            this.m_labMaxUnit.AutoSize = true;
            this.m_labMaxUnit.Location = new System.Drawing.Point(370, 43);
            this.m_labMaxUnit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_labMaxUnit.Name = "m_labMaxUnit";
            this.m_labMaxUnit.Size = new System.Drawing.Size(21, 13);
            this.m_labMaxUnit.TabIndex = 5;
            this.m_labMaxUnit.Text = "KB";
            // 
            // m_grpTemplateLibrary
            // 
            this.m_grpTemplateLibrary.Controls.Add(this.m_CmbTemplate);
            this.m_grpTemplateLibrary.Controls.Add(this.m_btnDetail);
            this.m_grpTemplateLibrary.Controls.Add(this.m_lblActiveTemplate);
            this.m_grpTemplateLibrary.Location = new System.Drawing.Point(9, 273);
            this.m_grpTemplateLibrary.Margin = new System.Windows.Forms.Padding(2);
            this.m_grpTemplateLibrary.Name = "m_grpTemplateLibrary";
            this.m_grpTemplateLibrary.Padding = new System.Windows.Forms.Padding(2);
            this.m_grpTemplateLibrary.Size = new System.Drawing.Size(454, 57);
            this.m_grpTemplateLibrary.TabIndex = 31;
            this.m_grpTemplateLibrary.TabStop = false;
            this.m_grpTemplateLibrary.Text = "Export template library";
            // 
            // m_CmbTemplate
            // 
            this.m_CmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CmbTemplate.FormattingEnabled = true;
            this.m_CmbTemplate.Location = new System.Drawing.Point(142, 23);
            this.m_CmbTemplate.Margin = new System.Windows.Forms.Padding(2);
            this.m_CmbTemplate.Name = "m_CmbTemplate";
            this.m_CmbTemplate.Size = new System.Drawing.Size(208, 21);
            this.m_CmbTemplate.TabIndex = 3;
            // 
            // m_btnDetail
            // 
            this.m_btnDetail.Location = new System.Drawing.Point(377, 22);
            this.m_btnDetail.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnDetail.Name = "m_btnDetail";
            this.m_btnDetail.Size = new System.Drawing.Size(50, 19);
            this.m_btnDetail.TabIndex = 2;
            this.m_btnDetail.Text = "Details";
            this.m_btnDetail.UseVisualStyleBackColor = true;
            this.m_btnDetail.Click += new System.EventHandler(this.m_BtnDetail_Click);
            // 
            // m_lblActiveTemplate
            // 
            this.m_lblActiveTemplate.AutoSize = true;
            this.m_lblActiveTemplate.Location = new System.Drawing.Point(20, 25);
            this.m_lblActiveTemplate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblActiveTemplate.Name = "m_lblActiveTemplate";
            this.m_lblActiveTemplate.Size = new System.Drawing.Size(84, 13);
            this.m_lblActiveTemplate.TabIndex = 1;
            this.m_lblActiveTemplate.Text = "Active Template";
            // 
            // FrmExportSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(472, 394);
            this.Controls.Add(this.m_grpTemplateLibrary);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_gprGeneralSettings);
            this.Controls.Add(this.m_grpAdvancedSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmExportSettings";
            this.Text = "Export settings";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.m_grpWobjTooldata.ResumeLayout(false);
            this.m_grpWobjTooldata.PerformLayout();
            this.m_gprGeneralSettings.ResumeLayout(false);
            this.m_grpFolder.ResumeLayout(false);
            this.m_grpFolder.PerformLayout();
            this.m_grpAdvancedSettings.ResumeLayout(false);
            this.m_grpSplitting.ResumeLayout(false);
            this.m_grpSplitting.PerformLayout();
            this.m_grpTemplateLibrary.ResumeLayout(false);
            this.m_grpTemplateLibrary.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox m_cmbMaxType;
        private System.Windows.Forms.TextBox m_txtMax;
        private System.Windows.Forms.Label m_labMaxUnit;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.ComboBox m_cmbZone;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox m_cboxSplit;
        private System.Windows.Forms.CheckBox m_cboxShowtool;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox m_grpWobjTooldata;
        private System.Windows.Forms.GroupBox m_grpSplitting;
        private DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox m_grpAdvancedSettings;
        private System.Windows.Forms.GroupBox m_gprGeneralSettings;
        private System.Windows.Forms.GroupBox m_grpFolder;
        private System.Windows.Forms.TextBox m_txtRoutineName;
        private System.Windows.Forms.TextBox m_txtModuleName;
        private System.Windows.Forms.Label m_lblMainRoutine;
        private System.Windows.Forms.Label m_lblMainModule;
        private System.Windows.Forms.TextBox m_txtFolder;
        private System.Windows.Forms.Label m_lblExportFolder;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnEditZone;
        private System.Windows.Forms.GroupBox m_grpTemplateLibrary;
        private System.Windows.Forms.ComboBox m_CmbTemplate;
        private System.Windows.Forms.Button m_btnDetail;
        private System.Windows.Forms.Label m_lblActiveTemplate;
    }
}
