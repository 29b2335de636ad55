/*
 * Edits one positioner interpolation setting for a rotary table through a three-way mode selector
 * and a numeric angle that mirrors a trackbar, and turns the station's first external axis as a
 * live preview. SetControl stores a private clone, CheckPMSettings shows it, and
 * OutputRotaryTableSetting copies the edited state into a caller-supplied object, so the caller's
 * settings change only on output. Each mode keeps its own stored value, and the active mode's
 * value lives in the numeric box until it is saved. StationSetting must be assigned before any
 * value change, because value changes drive the preview axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;
namespace DRAVEVIO.Robotics.AppFx
{
    /// UCTargetConfigRotaryTable form
    public partial class UCTargetConfigRotaryTable : UserControl
    {
        public SetDatas ResetHandle;
        /// <summary>
        /// Working copy edited by this control; null until SetControl receives a non-null setting,
        /// and CheckPMSettings, OutputRotaryTableSetting and the mode handler all do nothing while
        /// it is null.
        /// </summary>
        private PositionerInterpolationSetting ActivePositioner;
        /// <summary>
        /// Set by the trackbar handler so the numeric box's change event does not write the value
        /// back to the trackbar; that event clears it the first time it sees it.
        /// </summary>
        private bool _blockNumericUpDownEvent = false;

        #region Properties

        public StationSetting StationSetting
        {
            get;
            set;
        }
        #endregion
        /// Constructor
        public UCTargetConfigRotaryTable()
        {
            InitializeComponent();
            BuildControls();
        }

        private void BuildControls()
        {
            // The item order defines the mode index used throughout: 0 pairs with FixedValue, 1
            // with PositionValue and 2 with orientationValue, as mapped in
            // OutputRotaryTableSetting.
            m_comType.Items.Clear();
            m_comType.Items.AddRange(new string[] { Resources.TARGETCONFIG_POSITIONER_FIXED, Resources.TARGETCONFIG_POSITIONER_POSITION, Resources.TARGETCONFIG_POSITIONER_ORIENTATION });
            this.label5.Text = Resources.TARGETCONFIG_POSITIONER_TOTARYTYPE;

        }

        public void SetControl(PositionerInterpolationSetting settings)
        {
            if (settings == null)
            {
                return;
            }
            // Cloning keeps edits off the caller's object until OutputRotaryTableSetting copies
            // them out.
            ActivePositioner = settings.Clone() as PositionerInterpolationSetting;
        }

        public void CheckPMSettings()
        {
            if (ActivePositioner == null)
            {
                return;
            }
            // Pictures are picked by the combo selection below, so entry 0 goes with mode 0, entry
            // 1 with mode 1 and so on.
            Image[] images = new Image[5] { MachiningResource.rotarytable_motiondecomp_fixangle, MachiningResource.rotarytable_motiondecomp_fixaxisdir, MachiningResource.rotarytable_motiondecomp_fixproject, MachiningResource.linearaxis_motiondecom_fixoffset, MachiningResource.linearaxis_motiondecom_fixproject };
            ActivePositioner.formateCurrent();
            // Setting the value raises m_numValue_ValueChanged, which moves the trackbar and the
            // preview axis, so StationSetting must already be set here.
            m_numValue.Value = System.Convert.ToDecimal(ActivePositioner.CurrentValue);
            // If the index changes, m_comType_SelectedIndexChanged runs with ActivePositioner.type
            // already equal to the new index and then calls this method once more.
            m_comType.SelectedIndex = ActivePositioner.type;
            if (m_comType.SelectedIndex == 0)
            {
                this.m_ValueText.Text = Resources.TARGETCONFIG_POSITIONER_INDEX;
            }
            else
            {
                this.m_ValueText.Text = Resources.TARGETCONFIG_POSITIONER_TOOL;
            }

            m_PicPositioner.Image = images[m_comType.SelectedIndex];
        }

        public void OutputRotaryTableSetting(PositionerInterpolationSetting settings)
        {
            if (ActivePositioner == null || settings == null)
            {
                return;
            }
            // All three stored values are copied from the clone, then only the selected mode's
            // value is replaced; e.g. mode 1 with 30.5 gives PositionValue 30.5 and CurrentValue
            // 30.5, while FixedValue and orientationValue keep the clone's values.
            settings.type = m_comType.SelectedIndex;
            settings.FixedValue = ActivePositioner.FixedValue;
            settings.PositionValue = ActivePositioner.PositionValue;
            settings.orientationValue = ActivePositioner.orientationValue;
            if (settings.type == 0)
            {
                settings.FixedValue = System.Convert.ToDouble(m_numValue.Value);
            }
            else if (settings.type == 1)
            {
                settings.PositionValue = System.Convert.ToDouble(m_numValue.Value);
            }
            else if (settings.type == 2)
            {
                settings.orientationValue = System.Convert.ToDouble(m_numValue.Value);
            }
            settings.CurrentValue = System.Convert.ToDouble(m_numValue.Value);
        }
        private void m_comType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ActivePositioner == null)
            {
                return;
            }
            // The numeric value is saved into the field of the mode being left, so what was typed
            // for that mode stays in the clone.
            if (ActivePositioner.type == 0)
            {
                ActivePositioner.FixedValue = System.Convert.ToDouble(m_numValue.Value);
            }
            else if (ActivePositioner.type == 1)
            {
                ActivePositioner.PositionValue = Convert.ToDouble(m_numValue.Value);
            }
            else if (ActivePositioner.type == 2)
            {
                ActivePositioner.orientationValue = Convert.ToDouble(m_numValue.Value);
            }
            ActivePositioner.type = m_comType.SelectedIndex;
            // Refreshes picture, label and value for the new mode.
            CheckPMSettings();
        }

        private void m_barAngle_Scroll(object sender, EventArgs e)
        {
            _blockNumericUpDownEvent = true;
            this.m_numValue.Value = (decimal)this.m_barAngle.Value;
            _blockNumericUpDownEvent = false;
            resetPreview();
        }

        private void m_numValue_ValueChanged(object sender, EventArgs e)
        {
            if (_blockNumericUpDownEvent)
            {
                _blockNumericUpDownEvent = false;
                return;
            }
            // The cast truncates toward zero, e.g. 45.75 moves the trackbar to 45 and -12.5 to
            // -12; both controls span -180 to 180, so the value always fits.
            this.m_barAngle.Value = (int)this.m_numValue.Value;
            resetPreview();
        }

        private void resetPreview()
        {
            // Only mode 0 previews the typed angle; the other modes turn the table back to 0
            // degrees.
            if (this.m_comType.SelectedIndex == 0)
            {
                SyncTableAxis(this.m_numValue.Value);
            }
            else
            {
                SyncTableAxis(0);
            }
        }

        private void SyncTableAxis(decimal angleDegree)
        {
            // Reads all joints of the first external axis, replaces only joint 0 and writes the
            // array back, so other joints keep their values; e.g. 90 degrees becomes about 1.5708
            // radians.
            RsMechanicalUnit rotaryTable = StationSetting.ExAxisList[0];
            var jointValues = rotaryTable.Mechanism.GetJointValues();
            // angle in radian
            jointValues[0] = (double)angleDegree * System.Math.PI / 180;
            rotaryTable.Mechanism.SetJointValues(jointValues, false);
        }
    }
}
