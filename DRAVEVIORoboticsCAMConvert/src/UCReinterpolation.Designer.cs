namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class UCReinterpolation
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
            this._buttonPreview = new System.Windows.Forms.Button();
            this._buttonConfirm = new System.Windows.Forms.Button();
            this._buttonUndo = new System.Windows.Forms.Button();
            this._nudLength = new System.Windows.Forms.NumericUpDown();
            this._nudOffset = new System.Windows.Forms.NumericUpDown();
            this._labelLength = new System.Windows.Forms.Label();
            this._labelOffset = new System.Windows.Forms.Label();
            this._radioLength = new System.Windows.Forms.RadioButton();
            this._radioOffset = new System.Windows.Forms.RadioButton();
            this._radioSameline = new System.Windows.Forms.RadioButton();
            this._grpBoxDiagram = new DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._nudLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudOffset)).BeginInit();
            this._grpBoxDiagram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _buttonPreview
            // 
            this._buttonPreview.Location = new System.Drawing.Point(153, 227);
            this._buttonPreview.Margin = new System.Windows.Forms.Padding(4);
            this._buttonPreview.Name = "_buttonPreview";
            this._buttonPreview.Size = new System.Drawing.Size(100, 28);
            this._buttonPreview.TabIndex = 3;
            this._buttonPreview.Text = "Preview";
            this._buttonPreview.UseVisualStyleBackColor = true;
            this._buttonPreview.Click += new System.EventHandler(this._buttonOptimize_Click);
            // 
            // _buttonConfirm
            // 
            this._buttonConfirm.Location = new System.Drawing.Point(288, 227);
            this._buttonConfirm.Margin = new System.Windows.Forms.Padding(4);
            this._buttonConfirm.Name = "_buttonConfirm";
            this._buttonConfirm.Size = new System.Drawing.Size(100, 28);
            this._buttonConfirm.TabIndex = 1;
            this._buttonConfirm.Text = "Confirm";
            this._buttonConfirm.UseVisualStyleBackColor = true;
            this._buttonConfirm.Click += new System.EventHandler(this._buttonConfirm_Click);
            // 
            // _buttonUndo
            // 
            this._buttonUndo.Location = new System.Drawing.Point(18, 227);
            this._buttonUndo.Margin = new System.Windows.Forms.Padding(4);
            this._buttonUndo.Name = "_buttonUndo";
            this._buttonUndo.Size = new System.Drawing.Size(100, 28);
            this._buttonUndo.TabIndex = 0;
            this._buttonUndo.Text = "Undo";
            this._buttonUndo.UseVisualStyleBackColor = true;
            this._buttonUndo.Click += new System.EventHandler(this._buttonUndo_Click);
            // 
            // _nudLength
            // 
            this._nudLength.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this._nudLength.DecimalPlaces = 2;
            this._nudLength.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this._nudLength.Location = new System.Drawing.Point(317, 72);
            this._nudLength.Name = "_nudLength";
            this._nudLength.Size = new System.Drawing.Size(71, 22);
            this._nudLength.TabIndex = 3;
            // 
            // _nudOffset
            // 
            this._nudOffset.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this._nudOffset.DecimalPlaces = 2;
            this._nudOffset.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this._nudOffset.Location = new System.Drawing.Point(317, 47);
            this._nudOffset.Name = "_nudOffset";
            this._nudOffset.Size = new System.Drawing.Size(71, 22);
            this._nudOffset.TabIndex = 3;
            // 
            // _labelLength
            // 
            this._labelLength.AutoEllipsis = true;
            this._labelLength.Location = new System.Drawing.Point(198, 75);
            this._labelLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelLength.Name = "_labelLength";
            this._labelLength.Size = new System.Drawing.Size(112, 21);
            this._labelLength.TabIndex = 4;
            this._labelLength.Text = "Travel Length";
            // 
            // _labelOffset
            // 
            this._labelOffset.AutoEllipsis = true;
            this._labelOffset.Location = new System.Drawing.Point(198, 49);
            this._labelOffset.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelOffset.Name = "_labelOffset";
            this._labelOffset.Size = new System.Drawing.Size(46, 17);
            this._labelOffset.TabIndex = 2;
            this._labelOffset.Text = "Offset";
            // 
            // _radioLength
            // 
            this._radioLength.AutoEllipsis = true;
            this._radioLength.Location = new System.Drawing.Point(18, 73);
            this._radioLength.Margin = new System.Windows.Forms.Padding(4);
            this._radioLength.Name = "_radioLength";
            this._radioLength.Size = new System.Drawing.Size(172, 21);
            this._radioLength.TabIndex = 0;
            this._radioLength.TabStop = true;
            this._radioLength.Text = "Offset+Travel Length";
            this._radioLength.UseVisualStyleBackColor = true;
            this._radioLength.CheckedChanged += new System.EventHandler(this._radioLength_CheckedChanged);
            // 
            // _radioOffset
            // 
            this._radioOffset.AutoEllipsis = true;
            this._radioOffset.Location = new System.Drawing.Point(18, 44);
            this._radioOffset.Margin = new System.Windows.Forms.Padding(4);
            this._radioOffset.Name = "_radioOffset";
            this._radioOffset.Size = new System.Drawing.Size(67, 21);
            this._radioOffset.TabIndex = 0;
            this._radioOffset.TabStop = true;
            this._radioOffset.Text = "Offset";
            this._radioOffset.UseVisualStyleBackColor = true;
            this._radioOffset.CheckedChanged += new System.EventHandler(this._radioOffset_CheckedChanged);
            // 
            // _radioSameline
            // 
            this._radioSameline.AutoEllipsis = true;
            this._radioSameline.Checked = true;
            this._radioSameline.Location = new System.Drawing.Point(18, 15);
            this._radioSameline.Margin = new System.Windows.Forms.Padding(4);
            this._radioSameline.Name = "_radioSameline";
            this._radioSameline.Size = new System.Drawing.Size(96, 21);
            this._radioSameline.TabIndex = 0;
            this._radioSameline.TabStop = true;
            this._radioSameline.Text = "Same Line";
            this._radioSameline.UseVisualStyleBackColor = true;
            this._radioSameline.CheckedChanged += new System.EventHandler(this._radioSameline_CheckedChanged);
            // 
            // _grpBoxDiagram
            // 
            this._grpBoxDiagram.Collapsed = false;
            this._grpBoxDiagram.CollapseHeight = 22;
            this._grpBoxDiagram.Controls.Add(this._pictureBox);
            this._grpBoxDiagram.Location = new System.Drawing.Point(18, 114);
            this._grpBoxDiagram.Name = "_grpBoxDiagram";
            this._grpBoxDiagram.Size = new System.Drawing.Size(370, 106);
            this._grpBoxDiagram.TabIndex = 5;
            this._grpBoxDiagram.TabStop = false;
            this._grpBoxDiagram.Text = "Illustration";
            this._grpBoxDiagram.CollapseChanged += new DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox.OnCollapseChanged(this._grpBoxDiagram_CollapseChanged);
            // 
            // _pictureBox
            // 
            this._pictureBox.Image = global::DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.smoothpath_removeredundency;
            this._pictureBox.Location = new System.Drawing.Point(7, 22);
            this._pictureBox.Margin = new System.Windows.Forms.Padding(4);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(264, 72);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._pictureBox.TabIndex = 1;
            this._pictureBox.TabStop = false;
            // 
            // UCReinterpolation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grpBoxDiagram);
            this.Controls.Add(this._nudLength);
            this.Controls.Add(this._nudOffset);
            this.Controls.Add(this._buttonPreview);
            this.Controls.Add(this._labelLength);
            this.Controls.Add(this._radioSameline);
            this.Controls.Add(this._labelOffset);
            this.Controls.Add(this._radioOffset);
            this.Controls.Add(this._buttonConfirm);
            this.Controls.Add(this._radioLength);
            this.Controls.Add(this._buttonUndo);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UCReinterpolation";
            this.Size = new System.Drawing.Size(405, 264);
            ((System.ComponentModel.ISupportInitialize)(this._nudLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudOffset)).EndInit();
            this._grpBoxDiagram.ResumeLayout(false);
            this._grpBoxDiagram.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton _radioSameline;
        private System.Windows.Forms.PictureBox _pictureBox;
        private System.Windows.Forms.RadioButton _radioOffset;
        private System.Windows.Forms.Label _labelLength;
        private System.Windows.Forms.Label _labelOffset;
        private System.Windows.Forms.RadioButton _radioLength;
        private System.Windows.Forms.Button _buttonConfirm;
        private System.Windows.Forms.Button _buttonUndo;
        private System.Windows.Forms.Button _buttonPreview;
        private System.Windows.Forms.NumericUpDown _nudOffset;
        private System.Windows.Forms.NumericUpDown _nudLength;
        private DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox _grpBoxDiagram;
    }
}
