namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FrmConvertWarning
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_rtext = new System.Windows.Forms.RichTextBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnNO = new System.Windows.Forms.Button();
            this.m_btnYES = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_rtext
            // 
            this.m_rtext.Location = new System.Drawing.Point(34, 27);
            this.m_rtext.Name = "m_rtext";
            this.m_rtext.ReadOnly = true;
            this.m_rtext.Size = new System.Drawing.Size(692, 269);
            this.m_rtext.TabIndex = 0;
            this.m_rtext.Text = "";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(94, 340);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(88, 28);
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancle_Click);
            // 
            // m_btnNO
            // 
            this.m_btnNO.DialogResult = System.Windows.Forms.DialogResult.No;
            this.m_btnNO.Location = new System.Drawing.Point(551, 340);
            this.m_btnNO.Name = "m_btnNO";
            this.m_btnNO.Size = new System.Drawing.Size(88, 28);
            this.m_btnNO.TabIndex = 2;
            this.m_btnNO.Text = "NO";
            this.m_btnNO.UseVisualStyleBackColor = true;
            this.m_btnNO.Click += new System.EventHandler(this.m_btnNO_Click);
            // 
            // m_btnYES
            // 
            this.m_btnYES.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.m_btnYES.Location = new System.Drawing.Point(316, 340);
            this.m_btnYES.Name = "m_btnYES";
            this.m_btnYES.Size = new System.Drawing.Size(88, 28);
            this.m_btnYES.TabIndex = 3;
            this.m_btnYES.Text = "YES";
            this.m_btnYES.UseVisualStyleBackColor = true;
            this.m_btnYES.Click += new System.EventHandler(this.m_btnYES_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(91, 308);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(576, 17);
            this.label1.TabIndex = 4;
            this.label1.Text = "Press YES to convert with warning program, press NO to convert without warning p" +
                "rogram!";
            // 
            // FrmConvertWarning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(763, 380);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_btnYES);
            this.Controls.Add(this.m_btnNO);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_rtext);
            this.Name = "FrmConvertWarning";
            this.Text = "Convert Warning";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox m_rtext;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnNO;
        private System.Windows.Forms.Button m_btnYES;
        private System.Windows.Forms.Label label1;
    }
}
