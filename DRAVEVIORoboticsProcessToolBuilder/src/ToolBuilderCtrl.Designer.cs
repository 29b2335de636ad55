namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    using System;
    partial class ToolBuilderCtrl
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._comboFrame = new System.Windows.Forms.ComboBox();
            this._buttonDelete = new System.Windows.Forms.Button();
            this._buttonMount = new System.Windows.Forms.Button();
            this._numericUpDownLength = new System.Windows.Forms.NumericUpDown();
            this._numericUpDownDiameter = new System.Windows.Forms.NumericUpDown();
            this._buttonCreate = new System.Windows.Forms.Button();
            this._checkBoxBalltip = new System.Windows.Forms.CheckBox();
            this._buttonColor = new System.Windows.Forms.Button();
            this._labelLen = new System.Windows.Forms.Label();
            this._labelDiamt = new System.Windows.Forms.Label();
            this._groupBoxCreate = new System.Windows.Forms.GroupBox();
            this._labelMountPos = new System.Windows.Forms.Label();
            this._groupBoxCutterLib = new System.Windows.Forms.GroupBox();
            this._listViewCutter = new ListViewCutter();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnD = new System.Windows.Forms.ColumnHeader();
            this.columnL = new System.Windows.Forms.ColumnHeader();
            this.columnBallTip = new System.Windows.Forms.ColumnHeader();
            this.columnMount = new System.Windows.Forms.ColumnHeader();
            this._groupBoxDiagram = new DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox();
            this._pictureBoxCylinder = new System.Windows.Forms.PictureBox();
            this._pictureBoxSpindle = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownDiameter)).BeginInit();
            this._groupBoxCreate.SuspendLayout();
            this._groupBoxCutterLib.SuspendLayout();
            this._groupBoxDiagram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxCylinder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSpindle)).BeginInit();
            this.SuspendLayout();
            // 
            // _comboFrame
            // 
            this._comboFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboFrame.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboFrame.FormattingEnabled = true;
            this._comboFrame.Location = new System.Drawing.Point(9, 89);
            this._comboFrame.Name = "_comboFrame";
            this._comboFrame.Size = new System.Drawing.Size(210, 21);
            this._comboFrame.TabIndex = 3;
            this._comboFrame.SelectedIndexChanged += new System.EventHandler(this._comboFrame_SelectedIndexChanged);
            // 
            // _buttonDelete
            // 
            this._buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._buttonDelete.AutoEllipsis = true;
            this._buttonDelete.Enabled = false;
            this._buttonDelete.Location = new System.Drawing.Point(9, 155);
            this._buttonDelete.Margin = new System.Windows.Forms.Padding(2);
            this._buttonDelete.Name = "_buttonDelete";
            this._buttonDelete.Size = new System.Drawing.Size(88, 22);
            this._buttonDelete.TabIndex = 8;
            this._buttonDelete.Text = "Delete";
            this._buttonDelete.UseVisualStyleBackColor = true;
            this._buttonDelete.Click += new System.EventHandler(this._buttonDelete_Click);
            // 
            // _buttonMount
            // 
            this._buttonMount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonMount.AutoEllipsis = true;
            this._buttonMount.Enabled = false;
            this._buttonMount.Location = new System.Drawing.Point(130, 155);
            this._buttonMount.Margin = new System.Windows.Forms.Padding(2);
            this._buttonMount.Name = "_buttonMount";
            this._buttonMount.Size = new System.Drawing.Size(88, 22);
            this._buttonMount.TabIndex = 8;
            this._buttonMount.Text = "Mount";
            this._buttonMount.UseVisualStyleBackColor = true;
            this._buttonMount.Click += new System.EventHandler(this._buttonMount_Click);
            // 
            // _numericUpDownLength
            // 
            this._numericUpDownLength.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this._numericUpDownLength.DecimalPlaces = 3;
            this._numericUpDownLength.Location = new System.Drawing.Point(69, 43);
            this._numericUpDownLength.Margin = new System.Windows.Forms.Padding(2);
            this._numericUpDownLength.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._numericUpDownLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numericUpDownLength.Name = "_numericUpDownLength";
            this._numericUpDownLength.Size = new System.Drawing.Size(68, 20);
            this._numericUpDownLength.TabIndex = 22;
            this._numericUpDownLength.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            // 
            // _numericUpDownDiameter
            // 
            this._numericUpDownDiameter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this._numericUpDownDiameter.DecimalPlaces = 3;
            this._numericUpDownDiameter.Location = new System.Drawing.Point(69, 20);
            this._numericUpDownDiameter.Margin = new System.Windows.Forms.Padding(2);
            this._numericUpDownDiameter.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._numericUpDownDiameter.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._numericUpDownDiameter.Name = "_numericUpDownDiameter";
            this._numericUpDownDiameter.Size = new System.Drawing.Size(68, 20);
            this._numericUpDownDiameter.TabIndex = 21;
            this._numericUpDownDiameter.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // _buttonCreate
            // 
            this._buttonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonCreate.AutoEllipsis = true;
            this._buttonCreate.Enabled = false;
            this._buttonCreate.Location = new System.Drawing.Point(130, 115);
            this._buttonCreate.Margin = new System.Windows.Forms.Padding(2);
            this._buttonCreate.Name = "_buttonCreate";
            this._buttonCreate.Size = new System.Drawing.Size(88, 21);
            this._buttonCreate.TabIndex = 8;
            this._buttonCreate.Text = "Create";
            this._buttonCreate.UseVisualStyleBackColor = true;
            this._buttonCreate.Click += new System.EventHandler(this._buttonCreate_Click);
            // 
            // _checkBoxBalltip
            // 
            this._checkBoxBalltip.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._checkBoxBalltip.AutoEllipsis = true;
            this._checkBoxBalltip.Location = new System.Drawing.Point(150, 21);
            this._checkBoxBalltip.Margin = new System.Windows.Forms.Padding(2);
            this._checkBoxBalltip.Name = "_checkBoxBalltip";
            this._checkBoxBalltip.Size = new System.Drawing.Size(58, 17);
            this._checkBoxBalltip.TabIndex = 18;
            this._checkBoxBalltip.Text = "Ball Tip";
            this._checkBoxBalltip.UseVisualStyleBackColor = true;
            // 
            // _buttonColor
            // 
            this._buttonColor.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._buttonColor.BackColor = System.Drawing.Color.Gold;
            this._buttonColor.Location = new System.Drawing.Point(150, 43);
            this._buttonColor.Margin = new System.Windows.Forms.Padding(2);
            this._buttonColor.Name = "_buttonColor";
            this._buttonColor.Size = new System.Drawing.Size(70, 21);
            this._buttonColor.TabIndex = 15;
            this._buttonColor.UseVisualStyleBackColor = false;
            this._buttonColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this._buttonColor_MouseDown);
            // 
            // _labelLen
            // 
            this._labelLen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._labelLen.AutoEllipsis = true;
            this._labelLen.Location = new System.Drawing.Point(8, 43);
            this._labelLen.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._labelLen.Name = "_labelLen";
            this._labelLen.Size = new System.Drawing.Size(56, 14);
            this._labelLen.TabIndex = 10;
            this._labelLen.Text = "L(mm)";
            // 
            // _labelDiamt
            // 
            this._labelDiamt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._labelDiamt.AutoEllipsis = true;
            this._labelDiamt.Location = new System.Drawing.Point(7, 20);
            this._labelDiamt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._labelDiamt.Name = "_labelDiamt";
            this._labelDiamt.Size = new System.Drawing.Size(58, 14);
            this._labelDiamt.TabIndex = 11;
            this._labelDiamt.Text = "D(mm)";
            // 
            // _groupBoxCreate
            // 
            this._groupBoxCreate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxCreate.Controls.Add(this._labelMountPos);
            this._groupBoxCreate.Controls.Add(this._comboFrame);
            this._groupBoxCreate.Controls.Add(this._buttonCreate);
            this._groupBoxCreate.Controls.Add(this._buttonColor);
            this._groupBoxCreate.Controls.Add(this._labelLen);
            this._groupBoxCreate.Controls.Add(this._labelDiamt);
            this._groupBoxCreate.Controls.Add(this._numericUpDownLength);
            this._groupBoxCreate.Controls.Add(this._checkBoxBalltip);
            this._groupBoxCreate.Controls.Add(this._numericUpDownDiameter);
            this._groupBoxCreate.Location = new System.Drawing.Point(5, 2);
            this._groupBoxCreate.Margin = new System.Windows.Forms.Padding(2);
            this._groupBoxCreate.Name = "_groupBoxCreate";
            this._groupBoxCreate.Padding = new System.Windows.Forms.Padding(2);
            this._groupBoxCreate.Size = new System.Drawing.Size(226, 144);
            this._groupBoxCreate.TabIndex = 24;
            this._groupBoxCreate.TabStop = false;
            this._groupBoxCreate.Text = "Create Cutter";
            // 
            // _labelMountPos
            // 
            this._labelMountPos.AutoEllipsis = true;
            this._labelMountPos.Location = new System.Drawing.Point(8, 72);
            this._labelMountPos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._labelMountPos.Name = "_labelMountPos";
            this._labelMountPos.Size = new System.Drawing.Size(174, 14);
            this._labelMountPos.TabIndex = 23;
            this._labelMountPos.Text = "Mounting Position(Tool,Link,Frame)";
            // 
            // _groupBoxCutterLib
            // 
            this._groupBoxCutterLib.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxCutterLib.Controls.Add(this._listViewCutter);
            this._groupBoxCutterLib.Controls.Add(this._buttonMount);
            this._groupBoxCutterLib.Controls.Add(this._buttonDelete);
            this._groupBoxCutterLib.Location = new System.Drawing.Point(5, 181);
            this._groupBoxCutterLib.Margin = new System.Windows.Forms.Padding(2);
            this._groupBoxCutterLib.Name = "_groupBoxCutterLib";
            this._groupBoxCutterLib.Padding = new System.Windows.Forms.Padding(2);
            this._groupBoxCutterLib.Size = new System.Drawing.Size(226, 183);
            this._groupBoxCutterLib.TabIndex = 28;
            this._groupBoxCutterLib.TabStop = false;
            this._groupBoxCutterLib.Text = "Cutter Library";
            // 
            // _listViewCutter
            // 
            this._listViewCutter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._listViewCutter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnD,
            this.columnL,
            this.columnBallTip,
            this.columnMount});
            this._listViewCutter.FullRowSelect = true;
            this._listViewCutter.GridLines = true;
            this._listViewCutter.HideSelection = false;
            this._listViewCutter.Location = new System.Drawing.Point(9, 17);
            this._listViewCutter.Margin = new System.Windows.Forms.Padding(2);
            this._listViewCutter.MultiSelect = false;
            this._listViewCutter.Name = "_listViewCutter";
            this._listViewCutter.ShowItemToolTips = true;
            this._listViewCutter.Size = new System.Drawing.Size(210, 134);
            this._listViewCutter.TabIndex = 26;
            this._listViewCutter.UseCompatibleStateImageBehavior = false;
            this._listViewCutter.View = System.Windows.Forms.View.Details;
            this._listViewCutter.SelectedIndexChanged += new System.EventHandler(this._listViewCutter_SelectedIndexChanged);
            // 
            // columnName
            // 
            this.columnName.Text = "Name";
            this.columnName.Width = 80;
            // 
            // columnD
            // 
            this.columnD.Text = "D";
            this.columnD.Width = 30;
            // 
            // columnL
            // 
            this.columnL.Text = "L";
            this.columnL.Width = 30;
            // 
            // columnBallTip
            // 
            this.columnBallTip.Text = "BallTip";
            // 
            // columnMount
            // 
            this.columnMount.Text = "Mounting Position";
            this.columnMount.Width = 120;
            // 
            // _groupBoxDiagram
            // 
            this._groupBoxDiagram.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxDiagram.Collapsed = true;
            this._groupBoxDiagram.CollapseHeight = 22;
            this._groupBoxDiagram.Controls.Add(this._pictureBoxCylinder);
            this._groupBoxDiagram.Controls.Add(this._pictureBoxSpindle);
            this._groupBoxDiagram.Location = new System.Drawing.Point(5, 158);
            this._groupBoxDiagram.Margin = new System.Windows.Forms.Padding(2);
            this._groupBoxDiagram.Name = "_groupBoxDiagram";
            this._groupBoxDiagram.Padding = new System.Windows.Forms.Padding(2);
            this._groupBoxDiagram.Size = new System.Drawing.Size(226, 18);
            this._groupBoxDiagram.TabIndex = 23;
            this._groupBoxDiagram.TabStop = false;
            this._groupBoxDiagram.Text = "Illustration";
            // 
            // _pictureBoxCylinder
            // 
            this._pictureBoxCylinder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._pictureBoxCylinder.Image = global::DRAVEVIO.Robotics.Process.ToolBuilder.Resources.Resource.cylinder;
            this._pictureBoxCylinder.Location = new System.Drawing.Point(130, 30);
            this._pictureBoxCylinder.Margin = new System.Windows.Forms.Padding(2);
            this._pictureBoxCylinder.Name = "_pictureBoxCylinder";
            this._pictureBoxCylinder.Size = new System.Drawing.Size(88, 139);
            this._pictureBoxCylinder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxCylinder.TabIndex = 11;
            this._pictureBoxCylinder.TabStop = false;
            // 
            // _pictureBoxSpindle
            // 
            this._pictureBoxSpindle.Image = global::DRAVEVIO.Robotics.Process.ToolBuilder.Resources.Resource.Tooling;
            this._pictureBoxSpindle.Location = new System.Drawing.Point(4, 31);
            this._pictureBoxSpindle.Margin = new System.Windows.Forms.Padding(2);
            this._pictureBoxSpindle.Name = "_pictureBoxSpindle";
            this._pictureBoxSpindle.Size = new System.Drawing.Size(88, 139);
            this._pictureBoxSpindle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxSpindle.TabIndex = 10;
            this._pictureBoxSpindle.TabStop = false;
            // 
            // ToolBuilderCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this._groupBoxCutterLib);
            this.Controls.Add(this._groupBoxDiagram);
            this.Controls.Add(this._groupBoxCreate);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ToolBuilderCtrl";
            this.Size = new System.Drawing.Size(428, 369);
            this.VisibleChanged += new System.EventHandler(this.ToolBuilderCtrl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownDiameter)).EndInit();
            this._groupBoxCreate.ResumeLayout(false);
            this._groupBoxCutterLib.ResumeLayout(false);
            this._groupBoxDiagram.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxCylinder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSpindle)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _groupBoxCreate;

        private DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox _groupBoxDiagram;

        private System.Windows.Forms.GroupBox _groupBoxCutterLib;

        private System.Windows.Forms.ComboBox _comboFrame;

        private System.Windows.Forms.Label _labelDiamt;
        private System.Windows.Forms.Label _labelLen;
        private System.Windows.Forms.Label _labelMountPos;

        private System.Windows.Forms.Button _buttonColor;
        private System.Windows.Forms.Button _buttonCreate;
        private System.Windows.Forms.Button _buttonDelete;
        private System.Windows.Forms.Button _buttonMount;

        private System.Windows.Forms.CheckBox _checkBoxBalltip;

        private System.Windows.Forms.NumericUpDown _numericUpDownLength;
        private System.Windows.Forms.NumericUpDown _numericUpDownDiameter;

        private System.Windows.Forms.PictureBox _pictureBoxSpindle;
        private System.Windows.Forms.PictureBox _pictureBoxCylinder;

        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnD;
        private System.Windows.Forms.ColumnHeader columnL;
        private System.Windows.Forms.ColumnHeader columnBallTip;
        private System.Windows.Forms.ColumnHeader columnMount;

        private ListViewCutter _listViewCutter;

    }
}
