namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class OffsetEditor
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
            this._labelOrient = new System.Windows.Forms.Label();
            this._labelTrans = new System.Windows.Forms.Label();
            this._nudRZ = new System.Windows.Forms.NumericUpDown();
            this._nudRY = new System.Windows.Forms.NumericUpDown();
            this._nudX = new System.Windows.Forms.NumericUpDown();
            this._nudZ = new System.Windows.Forms.NumericUpDown();
            this._nudY = new System.Windows.Forms.NumericUpDown();
            this._nudRX = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this._nudRZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudRY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudRX)).BeginInit();
            this.SuspendLayout();
            // 
            // _labelOrient
            // 
            this._labelOrient.AutoSize = true;
            this._labelOrient.Location = new System.Drawing.Point(5, 53);
            this._labelOrient.Name = "_labelOrient";
            this._labelOrient.Size = new System.Drawing.Size(112, 17);
            this._labelOrient.TabIndex = 8;
            this._labelOrient.Text = "Orientation(deg)";
            // 
            // _labelTrans
            // 
            this._labelTrans.AutoSize = true;
            this._labelTrans.Location = new System.Drawing.Point(5, 0);
            this._labelTrans.Name = "_labelTrans";
            this._labelTrans.Size = new System.Drawing.Size(129, 17);
            this._labelTrans.TabIndex = 9;
            this._labelTrans.Text = "Position X,Y,Z(mm)";
            // 
            // _nudRZ
            // 
            this._nudRZ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this._nudRZ.DecimalPlaces = 2;
            this._nudRZ.Enabled = false;
            this._nudRZ.Location = new System.Drawing.Point(195, 74);
            this._nudRZ.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this._nudRZ.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this._nudRZ.Name = "_nudRZ";
            this._nudRZ.Size = new System.Drawing.Size(84, 22);
            this._nudRZ.TabIndex = 2;
            // 
            // _nudRY
            // 
            this._nudRY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this._nudRY.DecimalPlaces = 2;
            this._nudRY.Enabled = false;
            this._nudRY.Location = new System.Drawing.Point(98, 74);
            this._nudRY.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this._nudRY.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this._nudRY.Name = "_nudRY";
            this._nudRY.Size = new System.Drawing.Size(84, 22);
            this._nudRY.TabIndex = 3;
            // 
            // _nudX
            // 
            this._nudX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this._nudX.DecimalPlaces = 2;
            this._nudX.Enabled = false;
            this._nudX.Location = new System.Drawing.Point(0, 20);
            this._nudX.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._nudX.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this._nudX.Name = "_nudX";
            this._nudX.Size = new System.Drawing.Size(84, 22);
            this._nudX.TabIndex = 4;
            this._nudX.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // _nudZ
            // 
            this._nudZ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this._nudZ.DecimalPlaces = 2;
            this._nudZ.Enabled = false;
            this._nudZ.Location = new System.Drawing.Point(195, 20);
            this._nudZ.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._nudZ.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this._nudZ.Name = "_nudZ";
            this._nudZ.Size = new System.Drawing.Size(84, 22);
            this._nudZ.TabIndex = 5;
            // 
            // _nudY
            // 
            this._nudY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this._nudY.DecimalPlaces = 2;
            this._nudY.Enabled = false;
            this._nudY.Location = new System.Drawing.Point(98, 20);
            this._nudY.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._nudY.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this._nudY.Name = "_nudY";
            this._nudY.Size = new System.Drawing.Size(84, 22);
            this._nudY.TabIndex = 6;
            // 
            // _nudRX
            // 
            this._nudRX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this._nudRX.DecimalPlaces = 2;
            this._nudRX.Enabled = false;
            this._nudRX.Location = new System.Drawing.Point(0, 74);
            this._nudRX.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this._nudRX.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this._nudRX.Name = "_nudRX";
            this._nudRX.Size = new System.Drawing.Size(84, 22);
            this._nudRX.TabIndex = 7;
            // 
            // OffsetEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._labelOrient);
            this.Controls.Add(this._labelTrans);
            this.Controls.Add(this._nudRZ);
            this.Controls.Add(this._nudRY);
            this.Controls.Add(this._nudX);
            this.Controls.Add(this._nudZ);
            this.Controls.Add(this._nudY);
            this.Controls.Add(this._nudRX);
            this.Name = "OffsetEditor";
            this.Size = new System.Drawing.Size(279, 99);
            ((System.ComponentModel.ISupportInitialize)(this._nudRZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudRY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudRX)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion     
        
        private System.Windows.Forms.Label _labelOrient;
        private System.Windows.Forms.Label _labelTrans;
        private System.Windows.Forms.NumericUpDown _nudRZ;
        private System.Windows.Forms.NumericUpDown _nudRY;
        private System.Windows.Forms.NumericUpDown _nudX;
        private System.Windows.Forms.NumericUpDown _nudZ;
        private System.Windows.Forms.NumericUpDown _nudY;
        private System.Windows.Forms.NumericUpDown _nudRX;
    }
}
