/*
 * Edits the three robot configuration numbers of a RobotConfig and explains the cfx bits with
 * pictures and text. CheckRobotConfig copies config.config[0..2] into the cf1, cf4 and cfx boxes,
 * and SaveRobotConfig copies the boxes back in the same order. Every change of the cfx box redraws
 * the arm, elbow and wrist explanation. ShowErrorInErrorMessage and ResetAllBackColor let the
 * owning page mark the fields as in error and later clear that mark.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.AppFx
{
    /// <summary>
    /// Robot configuration page of UCTargetConfig: the configuration {cf1, cf4, cfx} that the
    /// conversion asks the inverse kinematics for (RobotConfig.config).
    /// </summary>
    public class UCTargetConfigRobot : UserControl
    {
        // cfx bits as the inverse kinematics reads them: 4 wrist centre behind axis 1, 2 elbow
        // down, 1 joint 5 negative.
        private const int BackBit = 4;
        private const int ElbowDownBit = 2;
        private const int WristNegativeBit = 1;
        /// <summary>
        /// Background of the three boxes while an error message is shown; only ResetAllBackColor
        /// sets the window colour back.
        /// </summary>
        private static readonly Color ErrorBackColor = Color.MistyRose;

        public UCTargetConfigRobot()
        {
            InitializeComponent();
            // The cfx box starts at 0 without raising ValueChanged, so the explanation for cfx 0
            // (front, elbow up, axis 5 positive) is drawn here once. This needs the controls that
            // InitializeComponent has just made.
            ShowCfxMeaning();
        }

        /// <summary>
        /// Shows the configuration of config. A hidden page only keeps it: its fields take no edits,
        /// so SaveRobotConfig gives back what was shown.
        /// </summary>
        public void CheckRobotConfig(RobotConfig config, bool hidden)
        {
            if (config == null)
            {
                return;
            }
            // Index 0 is cf1, 1 is cf4 and 2 is cfx, and SaveRobotConfig writes back to the same
            // indices. Setting the cfx box raises ValueChanged when the number changes, so the
            // pictures follow the loaded value.
            SetValue(_numCf1, config.config[0]);
            SetValue(_numCf4, config.config[1]);
            SetValue(_numCfx, config.config[2]);
            // A later call with hidden set to false enables the boxes again.
            _numCf1.Enabled = _numCf4.Enabled = _numCfx.Enabled = !hidden;
        }

        public void SaveRobotConfig(RobotConfig config)
        {
            if (config == null)
            {
                return;
            }
            // Writes into the array that config already holds, in the order CheckRobotConfig read
            // it.
            config.config[0] = (int)_numCf1.Value;
            config.config[1] = (int)_numCf4.Value;
            config.config[2] = (int)_numCfx.Value;
        }

        public void ResetAllBackColor()
        {
            _numCf1.BackColor = _numCf4.BackColor = _numCfx.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// An empty message clears the error; any other marks the fields as not taken from the robot.
        /// </summary>
        public void ShowErrorInErrorMessage(string message)
        {
            _lblError.Text = message ?? string.Empty;
            // Visibility follows the message, so null and an empty string both hide the label; the
            // back colour is then left as it is until ResetAllBackColor clears it.
            _lblError.Visible = !string.IsNullOrEmpty(message);
            if (_lblError.Visible)
            {
                _numCf1.BackColor = _numCf4.BackColor = _numCfx.BackColor = ErrorBackColor;
            }
        }

        private static void SetValue(NumericUpDown box, int value)
        {
            // NumericUpDown throws on a Value outside Minimum..Maximum, so the range is widened
            // first to take a stored number beyond the designer range. For example, with cf1
            // limited to -8..7, a stored 9 raises Maximum to 9. The range never shrinks again.
            box.Minimum = System.Math.Min(box.Minimum, value);
            box.Maximum = System.Math.Max(box.Maximum, value);
            box.Value = value;
        }

        private void ShowCfxMeaning()
        {
            // Example: cfx 5 is 4 + 1, so wrist centre behind axis 1, elbow up and axis 5
            // negative. cfx 2 gives front, elbow down and axis 5 positive.
            int cfx = (int)_numCfx.Value;
            bool back = (cfx & BackBit) != 0;
            bool elbowDown = (cfx & ElbowDownBit) != 0;
            bool wristNegative = (cfx & WristNegativeBit) != 0;
            _picArm.Image = back ? MachiningResource.back_icon : MachiningResource.front_icon;
            _lblArm.Text = back ? "Wrist centre behind axis 1" : "Wrist centre in front of axis 1";
            _picElbow.Image = elbowDown ? null : MachiningResource.elow_up_icon;
            _lblElbow.Text = elbowDown ? "Elbow down" : "Elbow up";
            _picWrist.Image = wristNegative ? MachiningResource.wrist_negative : MachiningResource.wrist_positive;
            _lblWrist.Text = wristNegative ? "Axis 5 negative" : "Axis 5 positive";
        }

        private void _numCfx_ValueChanged(object sender, EventArgs e)
        {
            ShowCfxMeaning();
        }

        #region Component Designer generated code

        private GroupBox _group;
        private Label _lblCf1;
        private Label _lblCf4;
        private Label _lblCfx;
        private NumericUpDown _numCf1;
        private NumericUpDown _numCf4;
        private NumericUpDown _numCfx;
        private PictureBox _picArm;
        private PictureBox _picElbow;
        private PictureBox _picWrist;
        private Label _lblArm;
        private Label _lblElbow;
        private Label _lblWrist;
        private Label _lblError;

        /// <summary>
        /// Builds the group with one label and box per number at y 24, 54 and 84, then three
        /// picture-and-text rows at 118, 174 and 230, with the error line below them.
        /// </summary>
        private void InitializeComponent()
        {
            _group = new GroupBox();
            _lblCf1 = new Label();
            _lblCf4 = new Label();
            _lblCfx = new Label();
            _numCf1 = new NumericUpDown();
            _numCf4 = new NumericUpDown();
            _numCfx = new NumericUpDown();
            _picArm = new PictureBox();
            _picElbow = new PictureBox();
            _picWrist = new PictureBox();
            _lblArm = new Label();
            _lblElbow = new Label();
            _lblWrist = new Label();
            _lblError = new Label();
            _group.SuspendLayout();
            SuspendLayout();

            _group.Location = new Point(22, 2);
            _group.Size = new Size(392, 300);
            _group.Text = "Configuration";
            _group.Controls.AddRange(new Control[] { _lblCf1, _numCf1, _lblCf4, _numCf4, _lblCfx, _numCfx,
                _picArm, _lblArm, _picElbow, _lblElbow, _picWrist, _lblWrist, _lblError });

            InitField(_lblCf1, "cf1 (axis 1 quadrant)", _numCf1, 24, -8, 7);
            InitField(_lblCf4, "cf4 (axis 4 quadrant)", _numCf4, 54, -8, 7);
            InitField(_lblCfx, "cfx (arm, elbow, wrist)", _numCfx, 84, 0, 7);
            _numCfx.ValueChanged += _numCfx_ValueChanged;

            InitMeaning(_picArm, _lblArm, 118);
            InitMeaning(_picElbow, _lblElbow, 174);
            InitMeaning(_picWrist, _lblWrist, 230);

            _lblError.Location = new Point(12, 282);
            _lblError.Size = new Size(370, 15);
            _lblError.ForeColor = Color.Red;
            _lblError.Visible = false;

            Controls.Add(_group);
            Name = "UCTargetConfigRobot";
            Size = new Size(420, 306);
            _group.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The label sits 3 pixels below the box top so that its text lines up with the box. cfx is
        /// limited to 0..7, the values its three bits can form.
        /// </summary>
        private static void InitField(Label label, string text, NumericUpDown box, int y, int minimum, int maximum)
        {
            label.Text = text;
            label.Location = new Point(12, y + 3);
            label.Size = new Size(150, 15);
            box.Location = new Point(170, y);
            box.Size = new Size(70, 20);
            box.Minimum = minimum;
            box.Maximum = maximum;
        }

        /// <summary>
        /// The picture is zoomed into 48 by 48, and its text sits 16 pixels lower so it is roughly
        /// centred beside the picture.
        /// </summary>
        private static void InitMeaning(PictureBox picture, Label label, int y)
        {
            picture.Location = new Point(12, y);
            picture.Size = new Size(48, 48);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            label.Location = new Point(70, y + 16);
            label.Size = new Size(300, 15);
        }

        #endregion
    }
}
