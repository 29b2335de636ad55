/*
 * Lets the user choose between absolute and relative position modes with a combo box whose index
 * (0 Absolute, 1 Relative) is stored as CCOptions.PositionMethod. Changing the selection swaps the
 * preview picture. Save writes the index back and, when a path editor exists, sets its relative
 * flag to match.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    /// <summary>
    /// Path editor option GUI
    /// </summary>
    public class UCPathEditorOption : UserControl, IUCContentOption
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox _positionMethodCombo;
        private System.Windows.Forms.GroupBox groupBox1;
        private PictureBox _pictureBox;

        /// <summary>
        /// Construct from options
        /// </summary>
        /// <param name="options"></param>
        public UCPathEditorOption(CCOptions options)
        {
            InitializeComponent();
            Init(options);
        }

        /// <summary>
        /// Initialize the option GUI
        /// </summary>
        /// <param name="options"></param>
        private void Init(CCOptions options)
        {
            // Setting the index raises SelectedIndexChanged, so the preview picture is also
            // updated here to match the stored mode.
            _positionMethodCombo.SelectedIndex = options.PositionMethod;
        }

        /// <summary>
        /// Save current options
        /// </summary>
        /// <param name="options"></param>
        public void Save(CCOptions options)
        {
            options.PositionMethod = _positionMethodCombo.SelectedIndex;
            // The path editor may not exist yet. When it does, its IsPositionRelative becomes true
            // only when the saved index equals kFreehandMoveModeRelative.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit != null)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.IsPositionRelative = (options.PositionMethod == CCOptions.kFreehandMoveModeRelative);
            }
        }
        private void _positionMethodCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the Absolute item; any other index shows the relative picture.
            if (_positionMethodCombo.SelectedIndex == 0)
            {
                _pictureBox.Image = global::DRAVEVIO.Robotics.CAMConvert.Properties.Resources.position_absolute;
            }
            else
            {
                _pictureBox.Image = global::DRAVEVIO.Robotics.CAMConvert.Properties.Resources.position_relative;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>	
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region For Designer

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._positionMethodCombo = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _positionMethodCombo
            // 
            this._positionMethodCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._positionMethodCombo.FormattingEnabled = true;
            this._positionMethodCombo.Items.AddRange(new object[] {
            "Absolute",
            "Relative"});
            this._positionMethodCombo.Location = new System.Drawing.Point(7, 19);
            this._positionMethodCombo.Name = "_positionMethodCombo";
            this._positionMethodCombo.Size = new System.Drawing.Size(244, 21);
            this._positionMethodCombo.TabIndex = 5;
            this._positionMethodCombo.SelectedIndexChanged += new System.EventHandler(this._positionMethodCombo_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._pictureBox);
            this.groupBox1.Controls.Add(this._positionMethodCombo);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(258, 227);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Position Mode";
            // 
            // _pictureBox
            // 
            this._pictureBox.Image = global::DRAVEVIO.Robotics.CAMConvert.Properties.Resources.position_relative;
            this._pictureBox.Location = new System.Drawing.Point(7, 46);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(244, 175);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBox.TabIndex = 6;
            this._pictureBox.TabStop = false;
            // 
            // UCPathEditorOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "UCPathEditorOption";
            this.Size = new System.Drawing.Size(462, 308);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
