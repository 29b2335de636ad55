namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FormSubCoordinateSetting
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
            this.m_lblG54 = new System.Windows.Forms.Label();
            this.m_numG54X = new System.Windows.Forms.NumericUpDown();
            this.m_numG54Y = new System.Windows.Forms.NumericUpDown();
            this.m_numG54Z = new System.Windows.Forms.NumericUpDown();
            this.m_lblX = new System.Windows.Forms.Label();
            this.m_lblY = new System.Windows.Forms.Label();
            this.m_lblZ = new System.Windows.Forms.Label();
            this.m_numG55Z = new System.Windows.Forms.NumericUpDown();
            this.m_numG55Y = new System.Windows.Forms.NumericUpDown();
            this.m_numG55X = new System.Windows.Forms.NumericUpDown();
            this.m_lblG55 = new System.Windows.Forms.Label();
            this.m_numG56Z = new System.Windows.Forms.NumericUpDown();
            this.m_numG56Y = new System.Windows.Forms.NumericUpDown();
            this.m_numG56X = new System.Windows.Forms.NumericUpDown();
            this.m_lblG56 = new System.Windows.Forms.Label();
            this.m_numG57Z = new System.Windows.Forms.NumericUpDown();
            this.m_numG57Y = new System.Windows.Forms.NumericUpDown();
            this.m_numG57X = new System.Windows.Forms.NumericUpDown();
            this.m_lblG57 = new System.Windows.Forms.Label();
            this.m_numG58Z = new System.Windows.Forms.NumericUpDown();
            this.m_numG58Y = new System.Windows.Forms.NumericUpDown();
            this.m_numG58X = new System.Windows.Forms.NumericUpDown();
            this.m_lblG58 = new System.Windows.Forms.Label();
            this.m_numG59Z = new System.Windows.Forms.NumericUpDown();
            this.m_numG59Y = new System.Windows.Forms.NumericUpDown();
            this.m_numG59X = new System.Windows.Forms.NumericUpDown();
            this.m_lblG59 = new System.Windows.Forms.Label();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG54X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG54Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG54Z)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG55Z)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG55Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG55X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG56Z)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG56Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG56X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG57Z)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG57Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG57X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG58Z)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG58Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG58X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG59Z)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG59Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG59X)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblG54
            // 
            this.m_lblG54.AutoSize = true;
            this.m_lblG54.Location = new System.Drawing.Point(87, 66);
            this.m_lblG54.Name = "m_lblG54";
            this.m_lblG54.Size = new System.Drawing.Size(35, 17);
            this.m_lblG54.TabIndex = 0;
            this.m_lblG54.Text = "G54";
            // 
            // m_numG54X
            // 
            this.m_numG54X.DecimalPlaces = 2;
            this.m_numG54X.Location = new System.Drawing.Point(159, 64);
            this.m_numG54X.Name = "m_numG54X";
            this.m_numG54X.Size = new System.Drawing.Size(89, 22);
            this.m_numG54X.TabIndex = 1;
            // 
            // m_numG54Y
            // 
            this.m_numG54Y.DecimalPlaces = 2;
            this.m_numG54Y.Location = new System.Drawing.Point(283, 64);
            this.m_numG54Y.Name = "m_numG54Y";
            this.m_numG54Y.Size = new System.Drawing.Size(89, 22);
            this.m_numG54Y.TabIndex = 2;
            // 
            // m_numG54Z
            // 
            this.m_numG54Z.DecimalPlaces = 2;
            this.m_numG54Z.Location = new System.Drawing.Point(417, 64);
            this.m_numG54Z.Name = "m_numG54Z";
            this.m_numG54Z.Size = new System.Drawing.Size(89, 22);
            this.m_numG54Z.TabIndex = 3;
            // 
            // m_lblX
            // 
            this.m_lblX.AutoSize = true;
            this.m_lblX.Location = new System.Drawing.Point(159, 31);
            this.m_lblX.Name = "m_lblX";
            this.m_lblX.Size = new System.Drawing.Size(17, 17);
            this.m_lblX.TabIndex = 4;
            this.m_lblX.Text = "X";
            // 
            // m_lblY
            // 
            this.m_lblY.AutoSize = true;
            this.m_lblY.Location = new System.Drawing.Point(280, 31);
            this.m_lblY.Name = "m_lblY";
            this.m_lblY.Size = new System.Drawing.Size(17, 17);
            this.m_lblY.TabIndex = 5;
            this.m_lblY.Text = "Y";
            // 
            // m_lblZ
            // 
            this.m_lblZ.AutoSize = true;
            this.m_lblZ.Location = new System.Drawing.Point(414, 31);
            this.m_lblZ.Name = "m_lblZ";
            this.m_lblZ.Size = new System.Drawing.Size(17, 17);
            this.m_lblZ.TabIndex = 6;
            this.m_lblZ.Text = "Z";
            // 
            // m_numG55Z
            // 
            this.m_numG55Z.DecimalPlaces = 2;
            this.m_numG55Z.Location = new System.Drawing.Point(417, 107);
            this.m_numG55Z.Name = "m_numG55Z";
            this.m_numG55Z.Size = new System.Drawing.Size(89, 22);
            this.m_numG55Z.TabIndex = 10;
            // 
            // m_numG55Y
            // 
            this.m_numG55Y.DecimalPlaces = 2;
            this.m_numG55Y.Location = new System.Drawing.Point(283, 107);
            this.m_numG55Y.Name = "m_numG55Y";
            this.m_numG55Y.Size = new System.Drawing.Size(89, 22);
            this.m_numG55Y.TabIndex = 9;
            // 
            // m_numG55X
            // 
            this.m_numG55X.DecimalPlaces = 2;
            this.m_numG55X.Location = new System.Drawing.Point(159, 107);
            this.m_numG55X.Name = "m_numG55X";
            this.m_numG55X.Size = new System.Drawing.Size(89, 22);
            this.m_numG55X.TabIndex = 8;
            // 
            // m_lblG55
            // 
            this.m_lblG55.AutoSize = true;
            this.m_lblG55.Location = new System.Drawing.Point(87, 109);
            this.m_lblG55.Name = "m_lblG55";
            this.m_lblG55.Size = new System.Drawing.Size(35, 17);
            this.m_lblG55.TabIndex = 7;
            this.m_lblG55.Text = "G55";
            // 
            // m_numG56Z
            // 
            this.m_numG56Z.DecimalPlaces = 2;
            this.m_numG56Z.Location = new System.Drawing.Point(417, 148);
            this.m_numG56Z.Name = "m_numG56Z";
            this.m_numG56Z.Size = new System.Drawing.Size(89, 22);
            this.m_numG56Z.TabIndex = 14;
            // 
            // m_numG56Y
            // 
            this.m_numG56Y.DecimalPlaces = 2;
            this.m_numG56Y.Location = new System.Drawing.Point(283, 148);
            this.m_numG56Y.Name = "m_numG56Y";
            this.m_numG56Y.Size = new System.Drawing.Size(89, 22);
            this.m_numG56Y.TabIndex = 13;
            // 
            // m_numG56X
            // 
            this.m_numG56X.DecimalPlaces = 2;
            this.m_numG56X.Location = new System.Drawing.Point(159, 148);
            this.m_numG56X.Name = "m_numG56X";
            this.m_numG56X.Size = new System.Drawing.Size(89, 22);
            this.m_numG56X.TabIndex = 12;
            // 
            // m_lblG56
            // 
            this.m_lblG56.AutoSize = true;
            this.m_lblG56.Location = new System.Drawing.Point(87, 150);
            this.m_lblG56.Name = "m_lblG56";
            this.m_lblG56.Size = new System.Drawing.Size(35, 17);
            this.m_lblG56.TabIndex = 11;
            this.m_lblG56.Text = "G56";
            // 
            // m_numG57Z
            // 
            this.m_numG57Z.DecimalPlaces = 2;
            this.m_numG57Z.Location = new System.Drawing.Point(417, 191);
            this.m_numG57Z.Name = "m_numG57Z";
            this.m_numG57Z.Size = new System.Drawing.Size(89, 22);
            this.m_numG57Z.TabIndex = 18;
            // 
            // m_numG57Y
            // 
            this.m_numG57Y.DecimalPlaces = 2;
            this.m_numG57Y.Location = new System.Drawing.Point(283, 191);
            this.m_numG57Y.Name = "m_numG57Y";
            this.m_numG57Y.Size = new System.Drawing.Size(89, 22);
            this.m_numG57Y.TabIndex = 17;
            // 
            // m_numG57X
            // 
            this.m_numG57X.DecimalPlaces = 2;
            this.m_numG57X.Location = new System.Drawing.Point(159, 191);
            this.m_numG57X.Name = "m_numG57X";
            this.m_numG57X.Size = new System.Drawing.Size(89, 22);
            this.m_numG57X.TabIndex = 16;
            // 
            // m_lblG57
            // 
            this.m_lblG57.AutoSize = true;
            this.m_lblG57.Location = new System.Drawing.Point(87, 193);
            this.m_lblG57.Name = "m_lblG57";
            this.m_lblG57.Size = new System.Drawing.Size(35, 17);
            this.m_lblG57.TabIndex = 15;
            this.m_lblG57.Text = "G57";
            // 
            // m_numG58Z
            // 
            this.m_numG58Z.DecimalPlaces = 2;
            this.m_numG58Z.Location = new System.Drawing.Point(417, 232);
            this.m_numG58Z.Name = "m_numG58Z";
            this.m_numG58Z.Size = new System.Drawing.Size(89, 22);
            this.m_numG58Z.TabIndex = 22;
            // 
            // m_numG58Y
            // 
            this.m_numG58Y.DecimalPlaces = 2;
            this.m_numG58Y.Location = new System.Drawing.Point(283, 232);
            this.m_numG58Y.Name = "m_numG58Y";
            this.m_numG58Y.Size = new System.Drawing.Size(89, 22);
            this.m_numG58Y.TabIndex = 21;
            // 
            // m_numG58X
            // 
            this.m_numG58X.DecimalPlaces = 2;
            this.m_numG58X.Location = new System.Drawing.Point(159, 232);
            this.m_numG58X.Name = "m_numG58X";
            this.m_numG58X.Size = new System.Drawing.Size(89, 22);
            this.m_numG58X.TabIndex = 20;
            // 
            // m_lblG58
            // 
            this.m_lblG58.AutoSize = true;
            this.m_lblG58.Location = new System.Drawing.Point(87, 234);
            this.m_lblG58.Name = "m_lblG58";
            this.m_lblG58.Size = new System.Drawing.Size(35, 17);
            this.m_lblG58.TabIndex = 19;
            this.m_lblG58.Text = "G58";
            // 
            // m_numG59Z
            // 
            this.m_numG59Z.DecimalPlaces = 2;
            this.m_numG59Z.Location = new System.Drawing.Point(417, 279);
            this.m_numG59Z.Name = "m_numG59Z";
            this.m_numG59Z.Size = new System.Drawing.Size(89, 22);
            this.m_numG59Z.TabIndex = 26;
            // 
            // m_numG59Y
            // 
            this.m_numG59Y.DecimalPlaces = 2;
            this.m_numG59Y.Location = new System.Drawing.Point(283, 279);
            this.m_numG59Y.Name = "m_numG59Y";
            this.m_numG59Y.Size = new System.Drawing.Size(89, 22);
            this.m_numG59Y.TabIndex = 25;
            // 
            // m_numG59X
            // 
            this.m_numG59X.DecimalPlaces = 2;
            this.m_numG59X.Location = new System.Drawing.Point(159, 279);
            this.m_numG59X.Name = "m_numG59X";
            this.m_numG59X.Size = new System.Drawing.Size(89, 22);
            this.m_numG59X.TabIndex = 24;
            // 
            // m_lblG59
            // 
            this.m_lblG59.AutoSize = true;
            this.m_lblG59.Location = new System.Drawing.Point(87, 281);
            this.m_lblG59.Name = "m_lblG59";
            this.m_lblG59.Size = new System.Drawing.Size(35, 17);
            this.m_lblG59.TabIndex = 23;
            this.m_lblG59.Text = "G59";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(159, 365);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(89, 33);
            this.m_btnCancel.TabIndex = 27;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(400, 364);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(85, 34);
            this.m_btnOK.TabIndex = 28;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // FormSubCoordinateSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(616, 459);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_numG59Z);
            this.Controls.Add(this.m_numG59Y);
            this.Controls.Add(this.m_numG59X);
            this.Controls.Add(this.m_lblG59);
            this.Controls.Add(this.m_numG58Z);
            this.Controls.Add(this.m_numG58Y);
            this.Controls.Add(this.m_numG58X);
            this.Controls.Add(this.m_lblG58);
            this.Controls.Add(this.m_numG57Z);
            this.Controls.Add(this.m_numG57Y);
            this.Controls.Add(this.m_numG57X);
            this.Controls.Add(this.m_lblG57);
            this.Controls.Add(this.m_numG56Z);
            this.Controls.Add(this.m_numG56Y);
            this.Controls.Add(this.m_numG56X);
            this.Controls.Add(this.m_lblG56);
            this.Controls.Add(this.m_numG55Z);
            this.Controls.Add(this.m_numG55Y);
            this.Controls.Add(this.m_numG55X);
            this.Controls.Add(this.m_lblG55);
            this.Controls.Add(this.m_lblZ);
            this.Controls.Add(this.m_lblY);
            this.Controls.Add(this.m_lblX);
            this.Controls.Add(this.m_numG54Z);
            this.Controls.Add(this.m_numG54Y);
            this.Controls.Add(this.m_numG54X);
            this.Controls.Add(this.m_lblG54);
            this.Name = "FormSubCoordinateSetting";
            this.Text = "Sub-Coordinate Setting";
            ((System.ComponentModel.ISupportInitialize)(this.m_numG54X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG54Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG54Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG55Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG55Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG55X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG56Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG56Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG56X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG57Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG57Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG57X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG58Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG58Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG58X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG59Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG59Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numG59X)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_lblG54;
        private System.Windows.Forms.NumericUpDown m_numG54X;
        private System.Windows.Forms.NumericUpDown m_numG54Y;
        private System.Windows.Forms.NumericUpDown m_numG54Z;
        private System.Windows.Forms.Label m_lblX;
        private System.Windows.Forms.Label m_lblY;
        private System.Windows.Forms.Label m_lblZ;
        private System.Windows.Forms.NumericUpDown m_numG55Z;
        private System.Windows.Forms.NumericUpDown m_numG55Y;
        private System.Windows.Forms.NumericUpDown m_numG55X;
        private System.Windows.Forms.Label m_lblG55;
        private System.Windows.Forms.NumericUpDown m_numG56Z;
        private System.Windows.Forms.NumericUpDown m_numG56Y;
        private System.Windows.Forms.NumericUpDown m_numG56X;
        private System.Windows.Forms.Label m_lblG56;
        private System.Windows.Forms.NumericUpDown m_numG57Z;
        private System.Windows.Forms.NumericUpDown m_numG57Y;
        private System.Windows.Forms.NumericUpDown m_numG57X;
        private System.Windows.Forms.Label m_lblG57;
        private System.Windows.Forms.NumericUpDown m_numG58Z;
        private System.Windows.Forms.NumericUpDown m_numG58Y;
        private System.Windows.Forms.NumericUpDown m_numG58X;
        private System.Windows.Forms.Label m_lblG58;
        private System.Windows.Forms.NumericUpDown m_numG59Z;
        private System.Windows.Forms.NumericUpDown m_numG59Y;
        private System.Windows.Forms.NumericUpDown m_numG59X;
        private System.Windows.Forms.Label m_lblG59;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
    }
}
