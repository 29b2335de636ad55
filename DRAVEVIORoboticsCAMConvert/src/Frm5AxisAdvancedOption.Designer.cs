namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class Frm5AxisAdvancedOption
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this._v4zText = new System.Windows.Forms.TextBox();
            this._v4yText = new System.Windows.Forms.TextBox();
            this._v4xText = new System.Windows.Forms.TextBox();
            this._off4zText = new System.Windows.Forms.TextBox();
            this._off4yText = new System.Windows.Forms.TextBox();
            this._off4xText = new System.Windows.Forms.TextBox();
            this._v5zText = new System.Windows.Forms.TextBox();
            this._v5yText = new System.Windows.Forms.TextBox();
            this._v5xText = new System.Windows.Forms.TextBox();
            this._off5zText = new System.Windows.Forms.TextBox();
            this._off5yText = new System.Windows.Forms.TextBox();
            this._off5xText = new System.Windows.Forms.TextBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            _axis4Group = new System.Windows.Forms.GroupBox();
            _axis4VectorPanel = new System.Windows.Forms.Panel();
            label3 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            label7 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            _axis5Group = new System.Windows.Forms.GroupBox();
            _axis5VectorPanel = new System.Windows.Forms.Panel();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            panel4 = new System.Windows.Forms.Panel();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            _axis4Group.SuspendLayout();
            _axis4VectorPanel.SuspendLayout();
            panel2.SuspendLayout();
            _axis5Group.SuspendLayout();
            _axis5VectorPanel.SuspendLayout();
            panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // _axis4Group
            // 
            _axis4Group.Controls.Add(_axis4VectorPanel);
            _axis4Group.Controls.Add(panel2);
            _axis4Group.Location = new System.Drawing.Point(12, 12);
            _axis4Group.Name = "_axis4Group";
            _axis4Group.Size = new System.Drawing.Size(213, 230);
            _axis4Group.TabIndex = 3;
            _axis4Group.TabStop = false;
            _axis4Group.Text = "4th axis";
            // 
            // _axis4VectorPanel
            // 
            _axis4VectorPanel.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            _axis4VectorPanel.Controls.Add(this._v4zText);
            _axis4VectorPanel.Controls.Add(label3);
            _axis4VectorPanel.Controls.Add(this._v4yText);
            _axis4VectorPanel.Controls.Add(label5);
            _axis4VectorPanel.Controls.Add(this._v4xText);
            _axis4VectorPanel.Controls.Add(label6);
            _axis4VectorPanel.Location = new System.Drawing.Point(12, 20);
            _axis4VectorPanel.Name = "_axis4VectorPanel";
            _axis4VectorPanel.Size = new System.Drawing.Size(192, 94);
            _axis4VectorPanel.TabIndex = 10;
            // 
            // _v4zText
            // 
            this._v4zText.Location = new System.Drawing.Point(93, 64);
            this._v4zText.Name = "_v4zText";
            this._v4zText.Size = new System.Drawing.Size(92, 20);
            this._v4zText.TabIndex = 3;
            this._v4zText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(13, 67);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(69, 13);
            label3.TabIndex = 4;
            label3.Text = "Axis vector Z";
            // 
            // _v4yText
            // 
            this._v4yText.Location = new System.Drawing.Point(93, 39);
            this._v4yText.Name = "_v4yText";
            this._v4yText.Size = new System.Drawing.Size(92, 20);
            this._v4yText.TabIndex = 2;
            this._v4yText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(13, 42);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(69, 13);
            label5.TabIndex = 2;
            label5.Text = "Axis vector Y";
            // 
            // _v4xText
            // 
            this._v4xText.Location = new System.Drawing.Point(93, 13);
            this._v4xText.Name = "_v4xText";
            this._v4xText.Size = new System.Drawing.Size(92, 20);
            this._v4xText.TabIndex = 1;
            this._v4xText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(13, 16);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(69, 13);
            label6.TabIndex = 0;
            label6.Text = "Axis vector X";
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            panel2.Controls.Add(this._off4zText);
            panel2.Controls.Add(label7);
            panel2.Controls.Add(this._off4yText);
            panel2.Controls.Add(label8);
            panel2.Controls.Add(this._off4xText);
            panel2.Controls.Add(label9);
            panel2.Location = new System.Drawing.Point(12, 122);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(192, 94);
            panel2.TabIndex = 9;
            // 
            // _off4zText
            // 
            this._off4zText.Location = new System.Drawing.Point(106, 64);
            this._off4zText.Name = "_off4zText";
            this._off4zText.Size = new System.Drawing.Size(79, 20);
            this._off4zText.TabIndex = 6;
            this._off4zText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(13, 67);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(90, 13);
            label7.TabIndex = 4;
            label7.Text = "Axis offset Z (mm)";
            // 
            // _off4yText
            // 
            this._off4yText.Location = new System.Drawing.Point(106, 39);
            this._off4yText.Name = "_off4yText";
            this._off4yText.Size = new System.Drawing.Size(79, 20);
            this._off4yText.TabIndex = 5;
            this._off4yText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(13, 42);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(90, 13);
            label8.TabIndex = 2;
            label8.Text = "Axis offset Y (mm)";
            // 
            // _off4xText
            // 
            this._off4xText.Location = new System.Drawing.Point(106, 13);
            this._off4xText.Name = "_off4xText";
            this._off4xText.Size = new System.Drawing.Size(79, 20);
            this._off4xText.TabIndex = 4;
            this._off4xText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(13, 16);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(90, 13);
            label9.TabIndex = 0;
            label9.Text = "Axis offset X (mm)";
            // 
            // _axis5Group
            // 
            _axis5Group.Controls.Add(_axis5VectorPanel);
            _axis5Group.Controls.Add(panel4);
            _axis5Group.Location = new System.Drawing.Point(231, 12);
            _axis5Group.Name = "_axis5Group";
            _axis5Group.Size = new System.Drawing.Size(213, 230);
            _axis5Group.TabIndex = 9;
            _axis5Group.TabStop = false;
            _axis5Group.Text = "5th axis";
            // 
            // _axis5VectorPanel
            // 
            _axis5VectorPanel.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            _axis5VectorPanel.Controls.Add(this._v5zText);
            _axis5VectorPanel.Controls.Add(label2);
            _axis5VectorPanel.Controls.Add(this._v5yText);
            _axis5VectorPanel.Controls.Add(label4);
            _axis5VectorPanel.Controls.Add(this._v5xText);
            _axis5VectorPanel.Controls.Add(label10);
            _axis5VectorPanel.Location = new System.Drawing.Point(12, 20);
            _axis5VectorPanel.Name = "_axis5VectorPanel";
            _axis5VectorPanel.Size = new System.Drawing.Size(192, 94);
            _axis5VectorPanel.TabIndex = 8;
            // 
            // _v5zText
            // 
            this._v5zText.Location = new System.Drawing.Point(93, 64);
            this._v5zText.Name = "_v5zText";
            this._v5zText.Size = new System.Drawing.Size(92, 20);
            this._v5zText.TabIndex = 3;
            this._v5zText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(13, 67);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(69, 13);
            label2.TabIndex = 4;
            label2.Text = "Axis vector Z";
            // 
            // _v5yText
            // 
            this._v5yText.Location = new System.Drawing.Point(93, 39);
            this._v5yText.Name = "_v5yText";
            this._v5yText.Size = new System.Drawing.Size(92, 20);
            this._v5yText.TabIndex = 2;
            this._v5yText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(13, 42);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(69, 13);
            label4.TabIndex = 2;
            label4.Text = "Axis vector Y";
            // 
            // _v5xText
            // 
            this._v5xText.Location = new System.Drawing.Point(93, 13);
            this._v5xText.Name = "_v5xText";
            this._v5xText.Size = new System.Drawing.Size(92, 20);
            this._v5xText.TabIndex = 1;
            this._v5xText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(13, 16);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(69, 13);
            label10.TabIndex = 0;
            label10.Text = "Axis vector X";
            // 
            // panel4
            // 
            panel4.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            panel4.Controls.Add(this._off5zText);
            panel4.Controls.Add(label11);
            panel4.Controls.Add(this._off5yText);
            panel4.Controls.Add(label12);
            panel4.Controls.Add(this._off5xText);
            panel4.Controls.Add(label13);
            panel4.Location = new System.Drawing.Point(12, 122);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(192, 94);
            panel4.TabIndex = 7;
            // 
            // _off5zText
            // 
            this._off5zText.Location = new System.Drawing.Point(109, 64);
            this._off5zText.Name = "_off5zText";
            this._off5zText.Size = new System.Drawing.Size(76, 20);
            this._off5zText.TabIndex = 6;
            this._off5zText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(13, 67);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(90, 13);
            label11.TabIndex = 4;
            label11.Text = "Axis offset Z (mm)";
            // 
            // _off5yText
            // 
            this._off5yText.Location = new System.Drawing.Point(109, 39);
            this._off5yText.Name = "_off5yText";
            this._off5yText.Size = new System.Drawing.Size(76, 20);
            this._off5yText.TabIndex = 5;
            this._off5yText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(13, 42);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(90, 13);
            label12.TabIndex = 2;
            label12.Text = "Axis offset Y (mm)";
            // 
            // _off5xText
            // 
            this._off5xText.Location = new System.Drawing.Point(109, 13);
            this._off5xText.Name = "_off5xText";
            this._off5xText.Size = new System.Drawing.Size(76, 20);
            this._off5xText.TabIndex = 4;
            this._off5xText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(13, 16);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(90, 13);
            label13.TabIndex = 0;
            label13.Text = "Axis offset X (mm)";
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(259, 245);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 10;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Location = new System.Drawing.Point(369, 245);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 11;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // Frm5AxisAdvancedOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 280);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(_axis5Group);
            this.Controls.Add(_axis4Group);
            this.Name = "Frm5AxisAdvancedOption";
            this.Text = "Advanced Options for 5-axis CNC code";
            _axis4Group.ResumeLayout(false);
            _axis4VectorPanel.ResumeLayout(false);
            _axis4VectorPanel.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            _axis5Group.ResumeLayout(false);
            _axis5VectorPanel.ResumeLayout(false);
            _axis5VectorPanel.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _axis4Group;
        private System.Windows.Forms.Panel _axis4VectorPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox _axis5Group;
        private System.Windows.Forms.Panel _axis5VectorPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox _v4zText;
        private System.Windows.Forms.TextBox _v4yText;
        private System.Windows.Forms.TextBox _v4xText;
        private System.Windows.Forms.TextBox _off4zText;
        private System.Windows.Forms.TextBox _off4yText;
        private System.Windows.Forms.TextBox _off4xText;
        private System.Windows.Forms.TextBox _v5zText;
        private System.Windows.Forms.TextBox _v5yText;
        private System.Windows.Forms.TextBox _v5xText;
        private System.Windows.Forms.TextBox _off5zText;
        private System.Windows.Forms.TextBox _off5yText;
        private System.Windows.Forms.TextBox _off5xText;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
    }
}
