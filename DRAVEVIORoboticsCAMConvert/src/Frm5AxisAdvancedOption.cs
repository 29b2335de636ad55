/*
 * Modal dialog for editing the direction vector and offset of a 4th and an optional 5th rotary
 * axis. The caller fills the twelve text boxes with SetParams, shows the dialog and, after an OK
 * result, reads them back with GetParams. The OK handler checks that every box parses, so
 * GetParams is only expected to succeed after OK. Captions set by the designer are replaced by
 * localized resource strings once the controls exist.
 */
using System;
using System.Windows.Forms;
using App = DRAVEVIO.Robotics.Process.App;
using Param = DRAVEVIO.Robotics.Process.Machining.Kin5AxisCNCM;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class Frm5AxisAdvancedOption : Form
    {
        public Frm5AxisAdvancedOption()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it writes to the controls that call
            // creates; the resource captions replace the designer texts, including the "(mm)"
            // suffix on the offset labels.
            BuildControls();
        }

        private void BuildControls()
        {
            _axis4Group.Text = App.Resources.ADVANCED_OPTION_AXIS4;
            label3.Text = App.Resources.ADVANCED_OPTION_AXIS_VECTOR + " Z";
            label5.Text = App.Resources.ADVANCED_OPTION_AXIS_VECTOR + " Y";
            label6.Text = App.Resources.ADVANCED_OPTION_AXIS_VECTOR + " X";
            label7.Text = App.Resources.ADVANCED_OPTION_AXIS_OFFSET + " Z";
            label8.Text = App.Resources.ADVANCED_OPTION_AXIS_OFFSET + " Y";
            label9.Text = App.Resources.ADVANCED_OPTION_AXIS_OFFSET + " X";
            _axis5Group.Text = App.Resources.ADVANCED_OPTION_AXIS5;
            label2.Text = App.Resources.ADVANCED_OPTION_AXIS_VECTOR + " Z";
            label4.Text = App.Resources.ADVANCED_OPTION_AXIS_VECTOR + " Y";
            label10.Text = App.Resources.ADVANCED_OPTION_AXIS_VECTOR + " X";
            label11.Text = App.Resources.ADVANCED_OPTION_AXIS_OFFSET + " Z";
            label12.Text = App.Resources.ADVANCED_OPTION_AXIS_OFFSET + " Y";
            label13.Text = App.Resources.ADVANCED_OPTION_AXIS_OFFSET + " X";
            _okButton.Text = App.Resources.OK;
            _cancelButton.Text = App.Resources.Cancel;
            this.Text = App.Resources.ADVANCED_OPTION_TITLE;
        }

        /// <summary>
        /// The vector boxes are editable only when the plane is OTHER; for any other plane they are
        /// disabled but are still filled here and still checked on OK, and hiding the 5th-axis
        /// group does not skip its boxes either.
        /// </summary>
        public void SetParams(bool axis5GroupVisible,
                          Param.RotoaryAxisPlane plane4,
                          Math.Vector3 vec4,
                          Math.Vector3 offset4,
                          Param.RotoaryAxisPlane plane5,
                          Math.Vector3 vec5,
                          Math.Vector3 offset5)
        {
            _axis5Group.Visible = axis5GroupVisible;
            _axis4VectorPanel.Enabled = plane4 == Param.RotoaryAxisPlane.OTHER;
            _axis5VectorPanel.Enabled = plane5 == Param.RotoaryAxisPlane.OTHER;

            // Convert.ToString formats with the current culture, which is the culture
            // double.TryParse and double.Parse also use, so each value written here parses back;
            // for example 0.5 shows as "0,5" where the comma is the decimal separator.
            _v4xText.Text = Convert.ToString(vec4.x);
            _v4yText.Text = Convert.ToString(vec4.y);
            _v4zText.Text = Convert.ToString(vec4.z);
            _off4xText.Text = Convert.ToString(offset4.x);
            _off4yText.Text = Convert.ToString(offset4.y);
            _off4zText.Text = Convert.ToString(offset4.z);

            _v5xText.Text = Convert.ToString(vec5.x);
            _v5yText.Text = Convert.ToString(vec5.y);
            _v5zText.Text = Convert.ToString(vec5.z);
            _off5xText.Text = Convert.ToString(offset5.x);
            _off5yText.Text = Convert.ToString(offset5.y);
            _off5zText.Text = Convert.ToString(offset5.z);
        }

        /// <summary>
        /// Reads all twelve boxes, including the hidden 5th-axis ones. double.Parse throws
        /// FormatException on empty or non-numeric text. The OK handler keeps the dialog open until
        /// every box parses.
        /// </summary>
        public void GetParams(out Math.Vector3 v4, out Math.Vector3 offset4, out Math.Vector3 v5, out Math.Vector3 offset5)
        {
            v4 = new Math.Vector3(double.Parse(_v4xText.Text), double.Parse(_v4yText.Text), double.Parse(_v4zText.Text));
            offset4 = new Math.Vector3(double.Parse(_off4xText.Text), double.Parse(_off4yText.Text), double.Parse(_off4zText.Text));
            v5 = new Math.Vector3(double.Parse(_v5xText.Text), double.Parse(_v5yText.Text), double.Parse(_v5zText.Text));
            offset5 = new Math.Vector3(double.Parse(_off5xText.Text), double.Parse(_off5yText.Text), double.Parse(_off5zText.Text));

        }
        private void _okButton_Click(object sender, EventArgs e)
        {
            // The boxes are checked in array order, all 4th-axis boxes before the 5th-axis ones,
            // and the first failure ends the check.
            foreach (Control box in new Control[] { _v4xText, _v4yText, _v4zText, _off4xText, _off4yText, _off4zText,
                                                    _v5xText, _v5yText, _v5zText, _off5xText, _off5yText, _off5zText })
            {
                double value;
                if (!double.TryParse(box.Text, out value))
                {
                    // None keeps the modal dialog open, and focus moves to the box that failed.
                    // For example, an empty 5th-axis offset Y box blocks closing even while that
                    // group is hidden.
                    DialogResult = DialogResult.None;
                    box.Focus();
                    return;
                }
            }
            // Reached only when all twelve boxes parse.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }

}
