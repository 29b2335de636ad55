using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
namespace DRAVEVIO.Robotics.AppFx
{
    partial class UCTargetConfigToolAxis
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._infoPictureBox = new System.Windows.Forms.PictureBox();
            this._graphicView = new GraphicView();
            this.fixedDescription = new System.Windows.Forms.Label();
            this.m_numAngleZ = new System.Windows.Forms.NumericUpDown();
            this.m_lblRotateAllTargets = new System.Windows.Forms.Label();
            this.m_radSecond = new System.Windows.Forms.RadioButton();
            this.m_radFirst = new System.Windows.Forms.RadioButton();
            this.m_cmbType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_PicPositioner = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._infoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAngleZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicPositioner)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this._infoPictureBox);
            this.groupBox2.Controls.Add(this._graphicView);
            this.groupBox2.Controls.Add(this.fixedDescription);
            this.groupBox2.Controls.Add(this.m_numAngleZ);
            this.groupBox2.Controls.Add(this.m_lblRotateAllTargets);
            this.groupBox2.Controls.Add(this.m_radSecond);
            this.groupBox2.Controls.Add(this.m_radFirst);
            this.groupBox2.Controls.Add(this.m_cmbType);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.m_PicPositioner);
            this.groupBox2.Location = new System.Drawing.Point(2, 2);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(461, 320);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // _infoPictureBox
            // 
            this._infoPictureBox.Image = MachiningResource.info;
            this._infoPictureBox.Location = new System.Drawing.Point(238, 119);
            this._infoPictureBox.Name = "_infoPictureBox";
            this._infoPictureBox.Size = new System.Drawing.Size(24, 24);
            this._infoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._infoPictureBox.TabIndex = 15;
            this._infoPictureBox.TabStop = false;
            // 
            // _graphicView
            // 
            this._graphicView.CanChangeIndex = true;
            this._graphicView.dataSource = null;
            this._graphicView.DisplayCircle = false;
            this._graphicView.InfoViewWidth = 70;
            this._graphicView.Location = new System.Drawing.Point(14, 170);
            this._graphicView.Name = "_graphicView";
            this._graphicView.SelectedIndexChanged = null;
            this._graphicView.SelectedX = -181;
            this._graphicView.Size = new System.Drawing.Size(233, 141);
            this._graphicView.TabIndex = 14;
            // 
            // fixedDescription
            // 
            this.fixedDescription.AutoSize = true;
            this.fixedDescription.Location = new System.Drawing.Point(32, 70);
            this.fixedDescription.Name = "fixedDescription";
            this.fixedDescription.Size = new System.Drawing.Size(82, 13);
            this.fixedDescription.TabIndex = 13;
            this.fixedDescription.Text = "fixedDescription";
            // 
            // m_numAngleZ
            // 
            this.m_numAngleZ.DecimalPlaces = 2;
            this.m_numAngleZ.Location = new System.Drawing.Point(173, 121);
            this.m_numAngleZ.Margin = new System.Windows.Forms.Padding(2);
            this.m_numAngleZ.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.m_numAngleZ.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.m_numAngleZ.Name = "m_numAngleZ";
            this.m_numAngleZ.Size = new System.Drawing.Size(60, 20);
            this.m_numAngleZ.TabIndex = 5;
            this.m_numAngleZ.Value = new decimal(new int[] {
            9999,
            0,
            0,
            131072});
            this.m_numAngleZ.ValueChanged += new System.EventHandler(this.m_numAngleZ_ValueChanged);
            // 
            // m_lblRotateAllTargets
            // 
            this.m_lblRotateAllTargets.AutoSize = true;
            this.m_lblRotateAllTargets.Location = new System.Drawing.Point(17, 124);
            this.m_lblRotateAllTargets.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblRotateAllTargets.Name = "m_lblRotateAllTargets";
            this.m_lblRotateAllTargets.Size = new System.Drawing.Size(152, 13);
            this.m_lblRotateAllTargets.TabIndex = 4;
            this.m_lblRotateAllTargets.Text = "Rotate all targets around z axis";
            // 
            // m_radSecond
            // 
            this.m_radSecond.AutoSize = true;
            this.m_radSecond.Location = new System.Drawing.Point(35, 95);
            this.m_radSecond.Margin = new System.Windows.Forms.Padding(2);
            this.m_radSecond.Name = "m_radSecond";
            this.m_radSecond.Size = new System.Drawing.Size(85, 17);
            this.m_radSecond.TabIndex = 3;
            this.m_radSecond.TabStop = true;
            this.m_radSecond.Text = "radioButton2";
            this.m_radSecond.UseVisualStyleBackColor = true;
            this.m_radSecond.CheckedChanged += new System.EventHandler(this.m_radSecond_CheckedChanged);
            // 
            // m_radFirst
            // 
            this.m_radFirst.AutoSize = true;
            this.m_radFirst.Location = new System.Drawing.Point(35, 68);
            this.m_radFirst.Margin = new System.Windows.Forms.Padding(2);
            this.m_radFirst.Name = "m_radFirst";
            this.m_radFirst.Size = new System.Drawing.Size(85, 17);
            this.m_radFirst.TabIndex = 2;
            this.m_radFirst.TabStop = true;
            this.m_radFirst.Text = "radioButton1";
            this.m_radFirst.UseVisualStyleBackColor = true;
            // 
            // m_cmbType
            // 
            this.m_cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbType.FormattingEnabled = true;
            this.m_cmbType.Items.AddRange(new object[] {
            "Follow path",
            "Fixed tool rotation/orientation",
            "Z axis rotation by spherical interpolation"});
            this.m_cmbType.Location = new System.Drawing.Point(20, 37);
            this.m_cmbType.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbType.Name = "m_cmbType";
            this.m_cmbType.Size = new System.Drawing.Size(218, 21);
            this.m_cmbType.TabIndex = 1;
            this.m_cmbType.SelectedIndexChanged += new System.EventHandler(this.m_cmbType_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 15);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Tool Roll Type";
            // 
            // m_PicPositioner
            // 
            this.m_PicPositioner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_PicPositioner.Location = new System.Drawing.Point(279, 37);
            this.m_PicPositioner.Margin = new System.Windows.Forms.Padding(2);
            this.m_PicPositioner.Name = "m_PicPositioner";
            this.m_PicPositioner.Size = new System.Drawing.Size(167, 198);
            this.m_PicPositioner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_PicPositioner.TabIndex = 12;
            this.m_PicPositioner.TabStop = false;
            // 
            // UCTargetConfigToolAxis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCTargetConfigToolAxis";
            this.Size = new System.Drawing.Size(466, 330);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._infoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAngleZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicPositioner)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.NumericUpDown m_numAngleZ;
        private System.Windows.Forms.Label m_lblRotateAllTargets;
        public System.Windows.Forms.RadioButton m_radSecond;
        private System.Windows.Forms.RadioButton m_radFirst;
        public System.Windows.Forms.ComboBox m_cmbType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox m_PicPositioner;
        private System.Windows.Forms.Label fixedDescription;
        private GraphicView _graphicView;
        private System.Windows.Forms.PictureBox _infoPictureBox;
    }
}
