/*
 * Lets the user choose one of three tool roll modes, with a with-Z or no-Z choice in the Z axis
 * rotation mode, plus an angle for rotating all targets around Z that stays in step with a
 * selection on a plotted curve. CheckAxisSettings loads a private clone into the controls,
 * SaveAxisSettings writes them into a caller-supplied object, and the update event fires when the
 * mode, angle or radio choice changes. As the GraphicView's data source, the control keeps the
 * curve given to UpdateGraphicView and hands it out through the IGraphicViewDataSource methods.
 * UCTargetConfig must be set before the angle changes, since each change previews the first target
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
namespace DRAVEVIO.Robotics.AppFx
{
    /// UCTargetConfigToolAxis form
    public partial class UCTargetConfigToolAxis : UserControl, IGraphicViewDataSource
    {
        /// <summary>
        /// Working copy; null until CheckAxisSettings receives non-null settings, and while null,
        /// saving, mode changes, angle changes and plot selections do nothing.
        /// </summary>
        private ToolRollSetting ActiveAxisSettings;
        /// event handler for data change
        public event UIUpdate update;
        /// <summary>
        /// Curve samples from UpdateGraphicView; LineInfo reads entry m as the value at angle m
        /// times _step, from 0 to 360 degrees.
        /// </summary>
        private double[] _data;
        /// <summary>
        /// Sample spacing in whole degrees; UpdateGraphicView truncates the given step, so 10.0 and
        /// 10.9 both give 10.
        /// </summary>
        private int _step;
        private int[] _validCount;
        /// <summary>
        /// Re-entry guard for the angle handler.
        /// </summary>
        private bool _onAngleChanged = false;
        /// <summary>
        /// Cleared by CheckAxisSettings while it sets the mode, so the mode handler neither
        /// overwrites the clone's NoZRotation from the radio buttons' previous state nor raises
        /// update.
        /// </summary>
        private bool checkchange = true;



        #region Properties

        public UCTargetConfig UCTargetConfig { get; set; }

        #endregion

        /// Constructor
        public UCTargetConfigToolAxis()
        {
            InitializeComponent();

            this.m_lblRotateAllTargets.Text = Resources.RotateAllTargetsAroundZAxis;
            BuildControls();

            ToolTip infoTip = new ToolTip();
            infoTip.SetToolTip(this._infoPictureBox,
                "All the targets will be rotated around z axis after apply the above strategies.");

            //setup graphic view;
            this._graphicView.dataSource = this;
            // The view calls back here when its selection changes; ReloadData runs while _data is
            // still null, so the plot starts with no line.
            this._graphicView.SelectedIndexChanged =
                new System.Action(GraphicViewSelectedIndexChanged);
            this._graphicView.ReloadData();
        }

        private void BuildControls()
        {
            m_cmbType.Items.Clear();
            // Item order must match ToolRollInterpolationType, since the selected index is cast to
            // and from it.
            m_cmbType.Items.AddRange(new string[]{
                Resources.TARGETCONFIG_PAGE2_FOLLOWPATH,
                Resources.TARGETCONFIG_PAGE2_FIX,
                Resources.TARGETCONFIG_PAGE2_ROTATION
            });
            this.label4.Text = Resources.TARGETCONFIG_PAGE2_TYPE;
        }
        
        public void CheckAxisSettings(ToolRollSetting AxisSettings)
        {
            if (AxisSettings == null)
            {
                return;
            }

            this.ActiveAxisSettings = AxisSettings.Clone() as ToolRollSetting;
            // get the axis setting first, otherwise it clears the setting when initial call m_cmbType_SelectedIndexChanged
            this.checkchange = false;
            this.m_cmbType.SelectedIndex = (int)AxisSettings.Type;
            this.checkchange = true;
            // NumericUpDown rejects values outside its -180 to 180 range, so AngleZ must lie in
            // it; when the value differs, the change event moves the plot selection, previews the
            // first target and raises update.
            this.m_numAngleZ.Value = (decimal)AxisSettings.AngleZ;

            // FormatType reads NoZRotation from the clone, so the radio buttons show the loaded
            // choice.
            FormatType(this.m_cmbType.SelectedIndex);
        }

        public void SaveAxisSettings(ToolRollSetting AxisSettings)
        {
            if (this.ActiveAxisSettings == null || AxisSettings == null)
            {
                return;
            }
            AxisSettings.Type = (ToolRollInterpolationType)this.m_cmbType.SelectedIndex;
            // NoZRotation comes from the clone for every mode and only the Z axis rotation mode
            // replaces it with the current radio choice, so other modes keep the value last stored
            // in the clone.
            AxisSettings.NoZRotation = this.ActiveAxisSettings.NoZRotation;
            AxisSettings.AngleZ = (double)this.m_numAngleZ.Value;

            switch ((ToolRollInterpolationType)this.m_cmbType.SelectedIndex)
            {
                case ToolRollInterpolationType.FIXED_TOOL_AXIS:
                    break;
                case ToolRollInterpolationType.Z_AXIS_ROTATION:
                    AxisSettings.NoZRotation = !this.m_radFirst.Checked;
                    break;
            }
        }

        /// <summary>
        /// The fixed mode and the default case, which covers follow path and any other index, hide
        /// the radio buttons and show a description; the Z axis rotation mode shows the radio
        /// buttons set from the clone's NoZRotation, which may raise m_radSecond_CheckedChanged and
        /// with it update.
        /// </summary>
        private void FormatType(int type)
        {
            if (this.ActiveAxisSettings == null)
            {
                return;
            }
            switch ((ToolRollInterpolationType)type)
            {
                case ToolRollInterpolationType.FIXED_TOOL_AXIS:
                    m_radFirst.Visible = false;
                    m_radSecond.Visible = false;
                    this.m_PicPositioner.Image = MachiningResource.fixed_tool_rotation;
                    this.fixedDescription.Text = Resources.FIXED_TOOL_ORIENTATION_DESCRIPTION;
                    this.fixedDescription.Visible = true;
                    break;
                case ToolRollInterpolationType.Z_AXIS_ROTATION:
                    this.m_radFirst.Visible = true;
                    this.m_radFirst.Text = Resources.TARGETCONFIG_PAGE2_WITHZ;
                    this.m_radFirst.Checked = !this.ActiveAxisSettings.NoZRotation;
                    this.m_radSecond.Visible = true;
                    this.m_radSecond.Text = Resources.TARGETCONFIG_PAGE2_NOZ;
                    this.m_radSecond.Checked = this.ActiveAxisSettings.NoZRotation;

                    this.m_PicPositioner.Image = MachiningResource.z_axis_interpolation;
                    this.fixedDescription.Visible = false;
                    break;
                default:
                    m_radFirst.Visible = false;
                    m_radSecond.Visible = false;
                    this.m_PicPositioner.Image = MachiningResource.follow_path;
                    this.fixedDescription.Text = Resources.FOLLOW_PATH_DESCRIPTION;
                    this.fixedDescription.Visible = true;
                    break;
            }
        }
        private void m_cmbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.ActiveAxisSettings == null)
            {
                return;
            }
            if (checkchange == false)
            {
                return;
            }
            // Switches on the mode being left: if it was Z axis rotation, the radio choice is
            // saved into the clone first so it reappears when that mode is chosen again.
            switch (this.ActiveAxisSettings.Type)
            {
                case ToolRollInterpolationType.FIXED_TOOL_AXIS:
                    break;
                case ToolRollInterpolationType.Z_AXIS_ROTATION:
                    this.ActiveAxisSettings.NoZRotation = !this.m_radFirst.Checked;
                    break;
            }
            ActiveAxisSettings.Type = (ToolRollInterpolationType)this.m_cmbType.SelectedIndex;
            FormatType(this.m_cmbType.SelectedIndex);
            if (update != null)
            {
                update();
            }
        }

        #region GraphicView
        public void UpdateGraphicView(double step, double[] data, int[] validCount)
        {
            this._step = (int)step;
            this._data = data;
            this._validCount = validCount;
            this._graphicView.ReloadData();
        }

        private void m_numAngleZ_ValueChanged(object sender, EventArgs e)
        {
            if (!this._onAngleChanged)
            {
                if (this.ActiveAxisSettings == null)
                {
                    return;
                }
                // Setting the guard before these calls means any nested change of m_numAngleZ
                // during them, such as one from GraphicViewSelectedIndexChanged, is ignored
                // instead of repeating the preview and update.
                _onAngleChanged = true;
                // The cast truncates, e.g. 45.75 selects x = 45 on the plot.
                this._graphicView.SelectX((int)this.m_numAngleZ.Value);
                this.UCTargetConfig.PreviewFirstTarget();
                if (update != null)
                {
                    update();
                }
                _onAngleChanged = false;
            }
        }

        #endregion

        #region IGraphicViewDataSource
        public void AxisUnits(GraphicView graphView, out string xUnit, out string yUnit)
        {
            xUnit = "deg";
            yUnit = "%";
        }

        public void AxisInfo(GraphicView graphView, out string xAxis, out string xAxisLiteral, out string yAxis, out string yAxisLiteral)
        {
            // The y ticks run from 0 to 1.0 and are labelled 0 to 100, matching the percent unit.
            xAxis = "-180, -90, 0, 90, 180";
            xAxisLiteral = null;
            yAxis = "0, 0.2, 0.4, 0.6, 0.8, 1.0";
            yAxisLiteral = "0, 20, 40, 60, 80, 100";
        }

        public int NumberOfLines(GraphicView graphView)
        {
            // One curve when data is present, otherwise none.
            if (this._data != null &&
                this._data.Length > 0)
            {
                return 1;
            }
            return 0;
        }

        public void LineInfo(GraphicView graphView, int line, out string desc, out System.Drawing.Pen pen, out double[] xValues, out double[] yValues, out bool[] keyNodeFlags)
        {
            desc = Resources.TARGET_PAGE2_SOLVABILITY;

            if (this._data != null &&
                this._data.Length > 0)
            {
                pen = new System.Drawing.Pen(System.Drawing.Color.Blue);
                xValues = new double[this._data.Length];
                yValues = new double[this._data.Length];
                for (int i = 0; i < this._data.Length; i++)
                {
                    // x runs from -180 upward in whole steps, e.g. step 10 gives -180, -170 and so
                    // on for each sample.
                    xValues[i] = -180 + this._step * i;
                }
                // Rotates the samples so the plot reads -180 to 180: with k = 180 / _step,
                // data[k..2k] (angles 180 to 360, read as -180 to 0) fill the first k + 1 points
                // and data[1..k] (angles step to 180) fill the rest, with data[2k] standing for 0
                // degrees. With step 10, k is 18 and _data needs 37 samples; _step must be nonzero
                // and _data must hold at least 2k + 1 entries.
                int k = 180 / this._step;
                Array.Copy(this._data, k, yValues, 0, k + 1);
                Array.Copy(this._data, 1, yValues, k + 1, k);
            }
            else
            {
                pen = null;
                xValues = null;
                yValues = null;
            }
            keyNodeFlags = null;
        }

        /// <summary>
        /// Only the second radio button is wired; as the two share a container and switch each
        /// other, any change of choice reaches this handler.
        /// </summary>
        private void m_radSecond_CheckedChanged(object sender, EventArgs e)
        {
            if (update != null)
            {
                update();
            }
        }

        private void GraphicViewSelectedIndexChanged()
        {
            int index = this._graphicView.SelectedX;

            // The designer's initial -181 lies outside this range and is ignored; an accepted
            // value goes to m_numAngleZ, whose change event runs the preview and update unless
            // that event is already running.
            if (index >= -180 && index <= 180)
            {
                if (this.ActiveAxisSettings == null)
                {
                    return;
                }
                this.m_numAngleZ.Value = (decimal)index;
            }
        }
        #endregion
    }
}
