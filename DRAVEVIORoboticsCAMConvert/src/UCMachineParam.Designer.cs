namespace DRAVEVIO.Robotics.CAMConvert
{
  partial class UCMachineParam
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
      this._subCoordGroup = new System.Windows.Forms.GroupBox();
      this._subCoordText = new System.Windows.Forms.TextBox();
      this._subCoordinateLabel = new System.Windows.Forms.Label();
      this._subCoordButton = new System.Windows.Forms.Button();
      this._5axisGroup = new System.Windows.Forms.GroupBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this._pivotPanel = new System.Windows.Forms.Panel();
      this._pivotText = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this._tcpModeCombo = new System.Windows.Forms.ComboBox();
      this._machineTypeCombo = new System.Windows.Forms.ComboBox();
      this._pictureBox = new System.Windows.Forms.PictureBox();
      this._axis5Group = new System.Windows.Forms.GroupBox();
      this._axis5RotationCombo = new System.Windows.Forms.ComboBox();
      this._axis5TypeButton = new System.Windows.Forms.Button();
      this._axis5Label = new System.Windows.Forms.Label();
      this._axis5PlaneCombo = new System.Windows.Forms.ComboBox();
      this._axis5PlaneLabel = new System.Windows.Forms.Label();
      this._axis5NameCombo = new System.Windows.Forms.ComboBox();
      this._axis4Group = new System.Windows.Forms.GroupBox();
      this._axis4TypeButton = new System.Windows.Forms.Button();
      this._axis4RotationCombo = new System.Windows.Forms.ComboBox();
      this._axis4Label = new System.Windows.Forms.Label();
      this._axis4PlaneCombo = new System.Windows.Forms.ComboBox();
      this._axis4PlaneLabel = new System.Windows.Forms.Label();
      this._axis4NameCombo = new System.Windows.Forms.ComboBox();
      this._advancedButton = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this._subCoordGroup.SuspendLayout();
      this._5axisGroup.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this._pivotPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
      this._axis5Group.SuspendLayout();
      this._axis4Group.SuspendLayout();
      this.SuspendLayout();
      // 
      // _subCoordGroup
      // 
      this._subCoordGroup.Controls.Add(this._subCoordText);
      this._subCoordGroup.Controls.Add(this._subCoordinateLabel);
      this._subCoordGroup.Controls.Add(this._subCoordButton);
      this._subCoordGroup.Location = new System.Drawing.Point(0, 0);
      this._subCoordGroup.Margin = new System.Windows.Forms.Padding(2);
      this._subCoordGroup.Name = "_subCoordGroup";
      this._subCoordGroup.Padding = new System.Windows.Forms.Padding(2);
      this._subCoordGroup.Size = new System.Drawing.Size(434, 92);
      this._subCoordGroup.TabIndex = 0;
      this._subCoordGroup.TabStop = false;
      this._subCoordGroup.Text = "CAM related parameters";
      // 
      // _subCoordText
      // 
      this._subCoordText.Location = new System.Drawing.Point(218, 49);
      this._subCoordText.Name = "_subCoordText";
      this._subCoordText.Size = new System.Drawing.Size(206, 20);
      this._subCoordText.TabIndex = 3;
      // 
      // _subCoordinateLabel
      // 
      this._subCoordinateLabel.AutoSize = true;
      this._subCoordinateLabel.Location = new System.Drawing.Point(216, 23);
      this._subCoordinateLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this._subCoordinateLabel.Name = "_subCoordinateLabel";
      this._subCoordinateLabel.Size = new System.Drawing.Size(110, 13);
      this._subCoordinateLabel.TabIndex = 2;
      this._subCoordinateLabel.Text = "Used sub-coordinates";
      // 
      // _subCoordButton
      // 
      this._subCoordButton.Location = new System.Drawing.Point(42, 47);
      this._subCoordButton.Margin = new System.Windows.Forms.Padding(2);
      this._subCoordButton.Name = "_subCoordButton";
      this._subCoordButton.Size = new System.Drawing.Size(122, 22);
      this._subCoordButton.TabIndex = 0;
      this._subCoordButton.Text = "Sub Coordinate Setting";
      this._subCoordButton.UseVisualStyleBackColor = true;
      this._subCoordButton.Click += new System.EventHandler(this._subCoordinateButton_Click);
      // 
      // _5axisGroup
      // 
      this._5axisGroup.Controls.Add(this.groupBox3);
      this._5axisGroup.Controls.Add(this._machineTypeCombo);
      this._5axisGroup.Controls.Add(this._pictureBox);
      this._5axisGroup.Controls.Add(this._axis5Group);
      this._5axisGroup.Controls.Add(this._axis4Group);
      this._5axisGroup.Controls.Add(this._advancedButton);
      this._5axisGroup.Location = new System.Drawing.Point(2, 97);
      this._5axisGroup.Margin = new System.Windows.Forms.Padding(2);
      this._5axisGroup.Name = "_5axisGroup";
      this._5axisGroup.Padding = new System.Windows.Forms.Padding(2);
      this._5axisGroup.Size = new System.Drawing.Size(430, 394);
      this._5axisGroup.TabIndex = 1;
      this._5axisGroup.TabStop = false;
      this._5axisGroup.Text = "5-axis machine parameters";
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this._pivotPanel);
      this.groupBox3.Controls.Add(this._tcpModeCombo);
      this.groupBox3.Location = new System.Drawing.Point(218, 40);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(206, 64);
      this.groupBox3.TabIndex = 12;
      this.groupBox3.TabStop = false;
      // 
      // _pivotPanel
      // 
      this._pivotPanel.Controls.Add(this._pivotText);
      this._pivotPanel.Controls.Add(this.label5);
      this._pivotPanel.Location = new System.Drawing.Point(6, 36);
      this._pivotPanel.Name = "_pivotPanel";
      this._pivotPanel.Size = new System.Drawing.Size(194, 24);
      this._pivotPanel.TabIndex = 1;
      // 
      // _pivotText
      // 
      this._pivotText.Location = new System.Drawing.Point(99, 1);
      this._pivotText.Name = "_pivotText";
      this._pivotText.Size = new System.Drawing.Size(95, 20);
      this._pivotText.TabIndex = 2;
      this._pivotText.Text = "0.0";
      this._pivotText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(3, 6);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(96, 13);
      this.label5.TabIndex = 1;
      this.label5.Text = "Pivot distance(mm)";
      // 
      // _tcpModeCombo
      // 
      this._tcpModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._tcpModeCombo.FormattingEnabled = true;
      this._tcpModeCombo.Location = new System.Drawing.Point(6, 12);
      this._tcpModeCombo.Name = "_tcpModeCombo";
      this._tcpModeCombo.Size = new System.Drawing.Size(194, 21);
      this._tcpModeCombo.TabIndex = 0;
      this._tcpModeCombo.SelectedIndexChanged += new System.EventHandler(this._tcpModeCombo_SelectedIndexChanged);
      // 
      // _machineTypeCombo
      // 
      this._machineTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._machineTypeCombo.FormattingEnabled = true;
      this._machineTypeCombo.Location = new System.Drawing.Point(218, 18);
      this._machineTypeCombo.Name = "_machineTypeCombo";
      this._machineTypeCombo.Size = new System.Drawing.Size(206, 21);
      this._machineTypeCombo.TabIndex = 11;
      this._machineTypeCombo.SelectedIndexChanged += new System.EventHandler(this._machineTypeCombo_SelectedIndexChanged);
      // 
      // _pictureBox
      // 
      this._pictureBox.Image = Resources.ppImages.machinetool_headtable;
      this._pictureBox.Location = new System.Drawing.Point(6, 18);
      this._pictureBox.Name = "_pictureBox";
      this._pictureBox.Size = new System.Drawing.Size(206, 344);
      this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this._pictureBox.TabIndex = 10;
      this._pictureBox.TabStop = false;
      // 
      // _axis5Group
      // 
      this._axis5Group.Controls.Add(this._axis5RotationCombo);
      this._axis5Group.Controls.Add(this._axis5TypeButton);
      this._axis5Group.Controls.Add(this._axis5Label);
      this._axis5Group.Controls.Add(this._axis5PlaneCombo);
      this._axis5Group.Controls.Add(this._axis5PlaneLabel);
      this._axis5Group.Controls.Add(this._axis5NameCombo);
      this._axis5Group.Location = new System.Drawing.Point(218, 234);
      this._axis5Group.Name = "_axis5Group";
      this._axis5Group.Size = new System.Drawing.Size(206, 128);
      this._axis5Group.TabIndex = 9;
      this._axis5Group.TabStop = false;
      this._axis5Group.Text = "5th axis";
      // 
      // _axis5RotationCombo
      // 
      this._axis5RotationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._axis5RotationCombo.FormattingEnabled = true;
      this._axis5RotationCombo.Location = new System.Drawing.Point(105, 101);
      this._axis5RotationCombo.Name = "_axis5RotationCombo";
      this._axis5RotationCombo.Size = new System.Drawing.Size(91, 21);
      this._axis5RotationCombo.TabIndex = 5;
      // 
      // _axis5TypeButton
      // 
      this._axis5TypeButton.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
      this._axis5TypeButton.Enabled = false;
      this._axis5TypeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this._axis5TypeButton.Location = new System.Drawing.Point(10, 18);
      this._axis5TypeButton.Name = "_axis5TypeButton";
      this._axis5TypeButton.Size = new System.Drawing.Size(89, 23);
      this._axis5TypeButton.TabIndex = 7;
      this._axis5TypeButton.Text = "Head";
      this._axis5TypeButton.UseVisualStyleBackColor = false;
      // 
      // _axis5Label
      // 
      this._axis5Label.AutoSize = true;
      this._axis5Label.Location = new System.Drawing.Point(10, 106);
      this._axis5Label.Name = "_axis5Label";
      this._axis5Label.Size = new System.Drawing.Size(69, 13);
      this._axis5Label.TabIndex = 4;
      this._axis5Label.Text = "Axis Rotation";
      // 
      // _axis5PlaneCombo
      // 
      this._axis5PlaneCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._axis5PlaneCombo.FormattingEnabled = true;
      this._axis5PlaneCombo.Location = new System.Drawing.Point(105, 74);
      this._axis5PlaneCombo.Name = "_axis5PlaneCombo";
      this._axis5PlaneCombo.Size = new System.Drawing.Size(91, 21);
      this._axis5PlaneCombo.TabIndex = 3;
      this._axis5PlaneCombo.SelectedIndexChanged += new System.EventHandler(this._axis5PlaneCombo_SelectedIndexChanged);
      // 
      // _axis5PlaneLabel
      // 
      this._axis5PlaneLabel.AutoSize = true;
      this._axis5PlaneLabel.Location = new System.Drawing.Point(10, 79);
      this._axis5PlaneLabel.Name = "_axis5PlaneLabel";
      this._axis5PlaneLabel.Size = new System.Drawing.Size(89, 13);
      this._axis5PlaneLabel.TabIndex = 2;
      this._axis5PlaneLabel.Text = "Plane of Rotation";
      // 
      // _axis5NameCombo
      // 
      this._axis5NameCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._axis5NameCombo.FormattingEnabled = true;
      this._axis5NameCombo.Location = new System.Drawing.Point(13, 48);
      this._axis5NameCombo.Name = "_axis5NameCombo";
      this._axis5NameCombo.Size = new System.Drawing.Size(183, 21);
      this._axis5NameCombo.TabIndex = 1;
      this._axis5NameCombo.SelectedIndexChanged += new System.EventHandler(this._axis5NameCombo_SelectedIndexChanged);
      // 
      // _axis4Group
      // 
      this._axis4Group.Controls.Add(this._axis4TypeButton);
      this._axis4Group.Controls.Add(this._axis4RotationCombo);
      this._axis4Group.Controls.Add(this._axis4Label);
      this._axis4Group.Controls.Add(this._axis4PlaneCombo);
      this._axis4Group.Controls.Add(this._axis4PlaneLabel);
      this._axis4Group.Controls.Add(this._axis4NameCombo);
      this._axis4Group.Location = new System.Drawing.Point(218, 106);
      this._axis4Group.Name = "_axis4Group";
      this._axis4Group.Size = new System.Drawing.Size(206, 128);
      this._axis4Group.TabIndex = 8;
      this._axis4Group.TabStop = false;
      this._axis4Group.Text = "4th axis";
      // 
      // _axis4TypeButton
      // 
      this._axis4TypeButton.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
      this._axis4TypeButton.Enabled = false;
      this._axis4TypeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this._axis4TypeButton.Location = new System.Drawing.Point(10, 17);
      this._axis4TypeButton.Name = "_axis4TypeButton";
      this._axis4TypeButton.Size = new System.Drawing.Size(89, 23);
      this._axis4TypeButton.TabIndex = 5;
      this._axis4TypeButton.Text = "Head";
      this._axis4TypeButton.UseVisualStyleBackColor = false;
      // 
      // _axis4RotationCombo
      // 
      this._axis4RotationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._axis4RotationCombo.FormattingEnabled = true;
      this._axis4RotationCombo.Location = new System.Drawing.Point(105, 101);
      this._axis4RotationCombo.Name = "_axis4RotationCombo";
      this._axis4RotationCombo.Size = new System.Drawing.Size(91, 21);
      this._axis4RotationCombo.TabIndex = 4;
      // 
      // _axis4Label
      // 
      this._axis4Label.AutoSize = true;
      this._axis4Label.Location = new System.Drawing.Point(10, 105);
      this._axis4Label.Name = "_axis4Label";
      this._axis4Label.Size = new System.Drawing.Size(69, 13);
      this._axis4Label.TabIndex = 3;
      this._axis4Label.Text = "Axis Rotation";
      // 
      // _axis4PlaneCombo
      // 
      this._axis4PlaneCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._axis4PlaneCombo.FormattingEnabled = true;
      this._axis4PlaneCombo.Location = new System.Drawing.Point(105, 74);
      this._axis4PlaneCombo.Name = "_axis4PlaneCombo";
      this._axis4PlaneCombo.Size = new System.Drawing.Size(91, 21);
      this._axis4PlaneCombo.TabIndex = 2;
      this._axis4PlaneCombo.SelectedIndexChanged += new System.EventHandler(this._axis4PlaneCombo_SelectedIndexChanged);
      // 
      // _axis4PlaneLabel
      // 
      this._axis4PlaneLabel.AutoSize = true;
      this._axis4PlaneLabel.Location = new System.Drawing.Point(10, 79);
      this._axis4PlaneLabel.Name = "_axis4PlaneLabel";
      this._axis4PlaneLabel.Size = new System.Drawing.Size(89, 13);
      this._axis4PlaneLabel.TabIndex = 1;
      this._axis4PlaneLabel.Text = "Plane of Rotation";
      // 
      // _axis4NameCombo
      // 
      this._axis4NameCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._axis4NameCombo.FormattingEnabled = true;
      this._axis4NameCombo.Location = new System.Drawing.Point(6, 47);
      this._axis4NameCombo.Name = "_axis4NameCombo";
      this._axis4NameCombo.Size = new System.Drawing.Size(190, 21);
      this._axis4NameCombo.TabIndex = 0;
      this._axis4NameCombo.SelectedIndexChanged += new System.EventHandler(this._axis4NameCombo_SelectedIndexChanged);
      // 
      // _advancedButton
      // 
      this._advancedButton.Location = new System.Drawing.Point(218, 365);
      this._advancedButton.Name = "_advancedButton";
      this._advancedButton.Size = new System.Drawing.Size(207, 23);
      this._advancedButton.TabIndex = 2;
      this._advancedButton.Text = "Advanced Options";
      this._advancedButton.UseVisualStyleBackColor = true;
      this._advancedButton.Click += new System.EventHandler(this._advancedButton_Click);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(10, 79);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(89, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Plane of Rotation";
      // 
      // UCMachineParam
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this._5axisGroup);
      this.Controls.Add(this._subCoordGroup);
      this.Margin = new System.Windows.Forms.Padding(2);
      this.Name = "UCMachineParam";
      this.Size = new System.Drawing.Size(436, 493);
      this._subCoordGroup.ResumeLayout(false);
      this._subCoordGroup.PerformLayout();
      this._5axisGroup.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      this._pivotPanel.ResumeLayout(false);
      this._pivotPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
      this._axis5Group.ResumeLayout(false);
      this._axis5Group.PerformLayout();
      this._axis4Group.ResumeLayout(false);
      this._axis4Group.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox _subCoordGroup;
    private System.Windows.Forms.Button _subCoordButton;
    private System.Windows.Forms.Label _subCoordinateLabel;
    private System.Windows.Forms.GroupBox _5axisGroup;
    private System.Windows.Forms.Button _advancedButton;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Panel _pivotPanel;
    private System.Windows.Forms.TextBox _pivotText;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ComboBox _tcpModeCombo;
    private System.Windows.Forms.ComboBox _machineTypeCombo;
    private System.Windows.Forms.PictureBox _pictureBox;
    private System.Windows.Forms.GroupBox _axis5Group;
    private System.Windows.Forms.ComboBox _axis5RotationCombo;
    private System.Windows.Forms.Button _axis5TypeButton;
    private System.Windows.Forms.Label _axis5Label;
    private System.Windows.Forms.ComboBox _axis5PlaneCombo;
    private System.Windows.Forms.Label _axis5PlaneLabel;
    private System.Windows.Forms.ComboBox _axis5NameCombo;
    private System.Windows.Forms.GroupBox _axis4Group;
    private System.Windows.Forms.Button _axis4TypeButton;
    private System.Windows.Forms.ComboBox _axis4RotationCombo;
    private System.Windows.Forms.Label _axis4Label;
    private System.Windows.Forms.ComboBox _axis4PlaneCombo;
    private System.Windows.Forms.Label _axis4PlaneLabel;
    private System.Windows.Forms.ComboBox _axis4NameCombo;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox _subCoordText;
  }
}
