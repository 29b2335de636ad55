namespace DRAVEVIO.Robotics.Process.Simulation
{
    partial class UCTargetBar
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lblCollision = new System.Windows.Forms.Label();
            this.m_lblInterpolate = new System.Windows.Forms.Label();
            this.m_lblTarget = new System.Windows.Forms.Label();
            this._interpolationLine = new System.Windows.Forms.PictureBox();
            this._collisionLine = new System.Windows.Forms.PictureBox();
            this._targetLine = new System.Windows.Forms.PictureBox();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._interpolationLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._collisionLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetLine)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblCollision
            // 
            this.m_lblCollision.AutoSize = true;
            this.m_lblCollision.Location = new System.Drawing.Point(3, 55);
            this.m_lblCollision.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblCollision.Name = "m_lblCollision";
            this.m_lblCollision.Size = new System.Drawing.Size(45, 13);
            this.m_lblCollision.TabIndex = 11;
            this.m_lblCollision.Text = "Collision";
            // 
            // m_lblInterpolate
            // 
            this.m_lblInterpolate.AutoSize = true;
            this.m_lblInterpolate.Location = new System.Drawing.Point(3, 34);
            this.m_lblInterpolate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblInterpolate.Name = "m_lblInterpolate";
            this.m_lblInterpolate.Size = new System.Drawing.Size(65, 13);
            this.m_lblInterpolate.TabIndex = 12;
            this.m_lblInterpolate.Text = "Interpolation";
            // 
            // m_lblTarget
            // 
            this.m_lblTarget.AutoSize = true;
            this.m_lblTarget.Location = new System.Drawing.Point(3, 13);
            this.m_lblTarget.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblTarget.Name = "m_lblTarget";
            this.m_lblTarget.Size = new System.Drawing.Size(71, 13);
            this.m_lblTarget.TabIndex = 13;
            this.m_lblTarget.Text = "Target Status";
            // 
            // _interpolationLine
            // 
            this._interpolationLine.Location = new System.Drawing.Point(93, 32);
            this._interpolationLine.Margin = new System.Windows.Forms.Padding(2);
            this._interpolationLine.Name = "_interpolationLine";
            this._interpolationLine.Size = new System.Drawing.Size(766, 18);
            this._interpolationLine.TabIndex = 16;
            this._interpolationLine.TabStop = false;
            // 
            // _collisionLine
            // 
            this._collisionLine.Location = new System.Drawing.Point(93, 53);
            this._collisionLine.Margin = new System.Windows.Forms.Padding(2);
            this._collisionLine.Name = "_collisionLine";
            this._collisionLine.Size = new System.Drawing.Size(766, 18);
            this._collisionLine.TabIndex = 15;
            this._collisionLine.TabStop = false;
            // 
            // _targetLine
            // 
            this._targetLine.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this._targetLine.Location = new System.Drawing.Point(93, 10);
            this._targetLine.Margin = new System.Windows.Forms.Padding(2);
            this._targetLine.Name = "_targetLine";
            this._targetLine.Size = new System.Drawing.Size(766, 18);
            this._targetLine.TabIndex = 14;
            this._targetLine.TabStop = false;
            // 
            // m_toolTip
            // 
            this.m_toolTip.AutoPopDelay = 10000;
            this.m_toolTip.InitialDelay = 500;
            this.m_toolTip.IsBalloon = true;
            this.m_toolTip.ReshowDelay = 100;
            // 
            // UCTargetBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_lblCollision);
            this.Controls.Add(this.m_lblInterpolate);
            this.Controls.Add(this.m_lblTarget);
            this.Controls.Add(this._interpolationLine);
            this.Controls.Add(this._collisionLine);
            this.Controls.Add(this._targetLine);
            this.Name = "UCTargetBar";
            this.Size = new System.Drawing.Size(860, 80);
            ((System.ComponentModel.ISupportInitialize)(this._interpolationLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._collisionLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label m_lblCollision;
        private System.Windows.Forms.Label m_lblInterpolate;
        private System.Windows.Forms.Label m_lblTarget;
        private System.Windows.Forms.PictureBox _interpolationLine;
        private System.Windows.Forms.PictureBox _collisionLine;
        private System.Windows.Forms.PictureBox _targetLine;
        private System.Windows.Forms.ToolTip m_toolTip;
    }
}
