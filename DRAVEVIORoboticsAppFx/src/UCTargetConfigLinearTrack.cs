/*
 * A WinForms control that edits a TrackInterpolationSetting for a linear track axis in one of
 * three modes picked from a combo box: fixed value, distance mapping or gantry motion projection.
 * SetControl copies a settings object into the fields and keeps a reference to it, so later mode
 * switches can restore the stored values; Save writes the selected mode and that mode's fields
 * back into a settings object. TrackMinimum and TrackMaximum bound the number fields and sliders,
 * and ResetSliderRange recomputes the offset range for the current mode. Each slider and its
 * number fields mirror each other through paired ValueChanged handlers guarded by one shared flag,
 * and changes to the combo, the sliders and the return valve field call OnUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.AppFx
{
    /// <summary> 
    /// User control for ConfigedTarget for gantry track motion 
    /// </summary> 
	public class UCTargetConfigLinearTrack : UserControl
	{
		/// <summary>
		/// True only while a slider handler is pushing its value into the number fields; the
		/// number-field handlers check it and skip writing back.
		/// </summary>
		private bool _forbidRecursive = false;
		/// <summary>
		/// Track limits cached by the TrackMinimum and TrackMaximum setters for ResetSliderRange;
		/// both stay zero until set.
		/// </summary>
		private double _trackMin = 0;
		private double _trackMax = 0;

		private IContainer components = null;
		public GroupBox m_groupRail;
		private NumericUpDown _returnValveNum;
		private NumericUpDown m_numEndDis;
		private NumericUpDown m_numStartDis;
		private Label _returnValveLabel;
		private Label m_labEndDis;
		private Label m_labStartDis;
		private PictureBox _pictureBox;
		public ComboBox _strategyCombo;
		private Label _strategyLabel;
		private Panel _projectionPanel;
		private RangeSlider _rangeSlider;
		private Panel _offsetPanel;
		private Label _offsetLabel;
		private NumericUpDown _offsetNum;
		private SliderEx _slider;
		private PictureBox _infoPictureBox;
		private Panel _swingColorBlock;

		/// <summary>
		/// BuildControls must run after InitializeComponent, because it works on the controls that
		/// the designer code creates.
		/// </summary>
		public UCTargetConfigLinearTrack()
		{
			this.InitializeComponent();

			this.BuildControls();
		}

		/// <summary>
		/// Refilling the combo leaves SelectedIndex at -1, so no mode panel or image is set up
		/// until a mode is selected.
		/// </summary>
		private void BuildControls()
		{
			this._returnValveLabel.Text = Resources.TARGETCONFIG_TRACK_RETURN_VALVE;
			this.m_labEndDis.Text = Resources.TARGETCONFIG_TRACK_END_OFFSET;
			this.m_labStartDis.Text = Resources.TARGETCONFIG_TRACK_START_OFFSET;
			this._strategyCombo.Items.Clear();
			this._strategyCombo.Items.AddRange(new object[]{
							 Resources.TARGETCONFIG_TRACK_FIXED, 
							 Resources.TARGETCONFIG_TRACK_DISTANCE, 
							 Resources.TARGETCONFIG_TRACK_PROJECTION});
			this._offsetLabel.Text = Resources.TARGETCONFIG_TRACK_OFFSET;
			this._strategyLabel.Text = Resources.TARGETCONFIG_TRACK_STRATEGY;

			// The projection panel is moved onto the offset panel's spot; only one of the two is
			// visible at a time.
			this._projectionPanel.Location = this._offsetPanel.Location;
			//tooltip 
			ToolTip tooltip = new ToolTip();
			tooltip.SetToolTip(_swingColorBlock, "The swing lines in preview is in orange");
		}

		static List<Image> _imageList;
		/// <summary>
		/// The images are loaded once on first access and then shared by every instance of the
		/// control.
		/// </summary>
		public static List<Image> ImageList
		{
			get
			{
				if (_imageList == null)
				{
					_imageList = new List<Image>();
					_imageList.Add(MachiningResource.linearaxis_motiondecom_fixoffset);
					_imageList.Add(MachiningResource.linearaxis_motiondecom_fixproject);
					_imageList.Add(MachiningResource.linearaxis_motiondecom_projection);
				}
				return _imageList;
			}
		}

		/// <summary>
		/// Callback raised through NotifyUpdate; when it is null, changes notify no one.
		/// </summary>
		public Action OnUpdate { get; set; }

		public double TrackMinimum
		{
			set
			{
				this._trackMin = value;
				// NumericUpDown limits are decimal, so the double track limits are converted here;
				// setting Minimum above the current Value moves the Value up to it.
				m_numStartDis.Minimum = (decimal)value;
				m_numEndDis.Minimum = (decimal)value;
				this._rangeSlider.MinLimit = value;
				// A mode whose offset range depends on the track limits is refreshed whenever
				// either limit changes.
				ResetSliderRange();
			}
		}

		public double TrackMaximum
		{
			set
			{
				this._trackMax = value;
				m_numStartDis.Maximum = (decimal)value;
				m_numEndDis.Maximum = (decimal)value;
				this._rangeSlider.MaxLimit = value;
				ResetSliderRange();
			}
		}

		/// <summary>
		/// Reads the shared offset field, which SetControl fills with FixedValue in fixed mode and
		/// with DistanceValue in distance mode.
		/// </summary>
		public double Offset
		{
			get
			{
				return (double)this._offsetNum.Value;
			}
		}

		/// <summary>
		/// Start and end offsets of the projection panel; their limits follow TrackMinimum and
		/// TrackMaximum.
		/// </summary>
		public double FirstTargetOffset
		{
			get
			{
				return (double)this.m_numStartDis.Value;
			}
		}
		public double LastTargetOffset
		{
			get
			{
				return (double)this.m_numEndDis.Value;
			}
		}

		/// <summary>
		/// The designer limits this field to 0 through 1000 with two decimals and starts it at 150.
		/// </summary>
		public double ReturnValve
		{
			get
			{
				return (double)this._returnValveNum.Value;
			}
		}

		/// <summary>
		/// Rebuilding the items clears the selection, so callers must choose a mode afterwards, for
		/// example through SetControl.
		/// </summary>
		public void SetStrategyCombo(bool projectionEnabled)
		{
			this._strategyCombo.Items.Clear();
			this._strategyCombo.Items.AddRange(new object[]{
							 Resources.TARGETCONFIG_TRACK_FIXED, 
							 Resources.TARGETCONFIG_TRACK_DISTANCE});
			// With projection left out, SelectedIndex 2 is out of range, so SetControl must not
			// then get a setting in projection mode.
			if (projectionEnabled)
			{
				this._strategyCombo.Items.Add(Resources.TARGETCONFIG_TRACK_PROJECTION);
			}
		}

		/// <summary> 
		/// map the control from the inputs extended axis parameter
		/// </summary>
		public void SetControl(TrackInterpolationSetting settings)
		{
			//basic set 
			_settings = settings;
			// With no settings the controls keep their current values; _settings is still cleared
			// so later mode switches fall back to defaults.
			if (settings == null)
				return;
			// Setting SelectedIndex raises the change handler, which resets the slider range and
			// restores values from _settings before the mode-specific values below are applied.
			this._strategyCombo.SelectedIndex = (int)settings.mode;

			// NumericUpDown throws when a Value lies outside Minimum and Maximum, so the track
			// limits must be set before SetControl and the stored values must fit inside them.
			if (settings.mode == LinearTrackInterpolationMode.FixedValue)
			{
				this._offsetNum.Value = (decimal)settings.FixedValue;
			}
			else if (settings.mode == LinearTrackInterpolationMode.DistanceMapping)
			{
				this._offsetNum.Value = (decimal)settings.DistanceValue;
			}
			else if (settings.mode == LinearTrackInterpolationMode.GantryMotionProjection)
			{
				this.m_numStartDis.Value = (decimal)settings.StartDis;
				this.m_numEndDis.Value = (decimal)settings.EndDis;
				this._returnValveNum.Value = (decimal)settings.ReturnValve;
			}
		}

		/// <summary> 
		/// map back to the settings
		/// </summary> 
		/// <param name="settings"></param> 
		public void Save(TrackInterpolationSetting settings)
		{
			if (settings == null)
				return;
			// The combo index is written back as the mode; with no selection it is -1, which
			// matches none of the branches below, so only the mode is stored.
			settings.mode = (LinearTrackInterpolationMode)this._strategyCombo.SelectedIndex;
			// Each mode writes only its own fields; the fields of the other modes keep what they
			// held.
			if (settings.mode == LinearTrackInterpolationMode.FixedValue)
			{
				settings.FixedValue = (double)this._offsetNum.Value;
				// CurrentValue mirrors whichever value the active mode uses.
				settings.CurrentValue = settings.FixedValue;
			}
			else if (settings.mode == LinearTrackInterpolationMode.DistanceMapping)
			{
				settings.DistanceValue = (double)this._offsetNum.Value;
				settings.CurrentValue = settings.DistanceValue;
			}
			else if (settings.mode == LinearTrackInterpolationMode.GantryMotionProjection)
			{
				settings.StartDis = (double)this.m_numStartDis.Value;
				settings.EndDis = (double)this.m_numEndDis.Value;
				settings.ReturnValve = (double)this._returnValveNum.Value;
				// Projection mode keeps no single current value, so CurrentValue is reset to zero.
				settings.CurrentValue = 0;
			}
		}

		private void ResetSliderRange()
		{
			// The combo index is cast straight to the mode, so the item order built in
			// BuildControls and SetStrategyCombo must match the enum order.
			var mode = (LinearTrackInterpolationMode)this._strategyCombo.SelectedIndex;
			switch (mode)
			{
				// Fixed mode ranges over the absolute track positions from the minimum to the
				// maximum.
				case LinearTrackInterpolationMode.FixedValue:
					//fixed offset 
					this._slider.InnerMinLimit = this._trackMin;
					this._slider.OuterMinLimit = this._trackMin;
					this._slider.InnerMaxLimit = this._trackMax;
					this._slider.OuterMaxLimit = this._trackMax;

					this._offsetNum.Minimum = (decimal)this._trackMin;
					this._offsetNum.Maximum = (decimal)this._trackMax;
					break;
				case LinearTrackInterpolationMode.DistanceMapping:
					//distance 
					var max = System.Math.Abs(this._trackMax - this._trackMin) / 2.0;
					this._slider.InnerMinLimit = -max;
					this._slider.OuterMinLimit = -max;
					this._slider.InnerMaxLimit = max;
					this._slider.OuterMaxLimit = max;

					this._offsetNum.Minimum = (decimal)(-max);
					this._offsetNum.Maximum = (decimal)(max);

					break;
				// Projection mode leaves the offset slider as it is; its range slider gets its
				// limits straight from the track setters.
				case LinearTrackInterpolationMode.GantryMotionProjection:
					break;
			}
		}

		/// <summary>
		/// ResetSliderRange runs first so that the new limits are in place before a stored or
		/// default value is written into the offset field.
		/// </summary>
		private void _strategyCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			var mode = (LinearTrackInterpolationMode)this._strategyCombo.SelectedIndex;
			this.ResetSliderRange();
			switch (mode)
			{
				case LinearTrackInterpolationMode.FixedValue:
					//restore the setting value if it was set 
					if (this._settings != null)
					{
						this._offsetNum.Value = (decimal)this._settings.FixedValue;
					}
					else
					{
						// Zero is clamped into the fixed range; for limits 200 and 1000 the field
						// is set to 200, and for -500 and 500 it stays at 0.
						this._offsetNum.Value = System.Math.Max(this._offsetNum.Minimum, System.Math.Min(this._offsetNum.Maximum, 0m));
					}
					this._offsetPanel.Visible = true;
					this._slider.Visible = true;

					// The image list order must match the combo order, since the selected index
					// indexes it directly.
					this._pictureBox.Image = ImageList[this._strategyCombo.SelectedIndex];
					this._projectionPanel.Visible = false;

					this._rangeSlider.Visible = false;

					break;
				case LinearTrackInterpolationMode.DistanceMapping:
					if (this._settings != null)
					{
						this._offsetNum.Value = (decimal)this._settings.DistanceValue;
					}
					else
					{
						// The distance range is symmetric about zero, so 0 always fits.
						this._offsetNum.Value = 0m;
					}

					this._offsetPanel.Visible = true;
					this._slider.Visible = true;

					this._pictureBox.Image = ImageList[this._strategyCombo.SelectedIndex];

					this._projectionPanel.Visible = false;

					this._rangeSlider.Visible = false;


					break;
				case LinearTrackInterpolationMode.GantryMotionProjection:
					// Without stored settings the projection fields keep their current values
					// rather than being reset.
					if (this._settings != null)
					{
						this.m_numStartDis.Value = (decimal)this._settings.StartDis;
						this.m_numEndDis.Value = (decimal)this._settings.EndDis;
						this._returnValveNum.Value = (decimal)this._settings.ReturnValve;
					}

					this._offsetPanel.Visible = false;
					this._slider.Visible = false;

					this._pictureBox.Image = ImageList[this._strategyCombo.SelectedIndex];

					this._projectionPanel.Visible = true;

					this._rangeSlider.Visible = true;
					break;
				default:
					break;
			}
			// Listeners are told of every change of selection, including a change to -1 that
			// matches no case.
			NotifyUpdate();
		}

		/// <summary>
		/// WinForms raises MouseMove on any pointer movement over the range slider, with or without
		/// a pressed button, so the fields are copied and OnUpdate is raised even while the pointer
		/// only hovers.
		/// </summary>
		private void _rangeSlider_MouseMove(object sender, MouseEventArgs e)
		{
			// The flag stops the ValueChanged handlers of the two number fields from writing the
			// same values back into the range slider while the slider is being dragged.
			this._forbidRecursive = true;
			this.m_numStartDis.Value = (decimal)this._rangeSlider.MinValue;
			this.m_numEndDis.Value = (decimal)this._rangeSlider.MaxValue;
			this.NotifyUpdate();
			this._forbidRecursive = false;
		}

		/// <summary>
		/// Typed start values move the lower handle of the range slider; this does not call
		/// OnUpdate by itself.
		/// </summary>
		private void m_numStartDis_ValueChanged(object sender, EventArgs e)
		{
			if (!this._forbidRecursive)
			{
				this._rangeSlider.MinValue = (double)this.m_numStartDis.Value;
			}
		}

		/// <summary>
		/// Typed end values move the upper handle of the range slider.
		/// </summary>
		private void m_numEndDis_ValueChanged(object sender, EventArgs e)
		{
			if (!this._forbidRecursive)
			{
				this._rangeSlider.MaxValue = (double)this.m_numEndDis.Value;
			}
		}

		/// <summary>
		/// Shared by every handler that reports a change, so listeners are called in one place and
		/// a null callback is skipped.
		/// </summary>
		private void NotifyUpdate()
		{
			if (this.OnUpdate != null)
			{
				this.OnUpdate();
			}
		}

		/// <summary>
		/// Slider values are cast to decimal, so they must stay within the offset field's limits,
		/// which ResetSliderRange keeps equal to the slider limits.
		/// </summary>
		private void _slider_ValueChanged(object sender, EventArgs e)
		{
			// The flag suppresses _offsetNum_ValueChanged so the number field does not push its
			// value back into the slider that raised this event.
			this._forbidRecursive = true;
			this._offsetNum.Value = (decimal)this._slider.Value;
			NotifyUpdate();
			this._forbidRecursive = false;
		}

		/// <summary>
		/// Typed offsets move the slider; they are not passed on while the slider is the source of
		/// the change.
		/// </summary>
		private void _offsetNum_ValueChanged(object sender, EventArgs e)
		{
			if (!this._forbidRecursive)
			{
				this._slider.Value = (double)this._offsetNum.Value;
			}
		}

		/// <summary>
		/// The return valve has no slider to mirror, so a change only notifies listeners.
		/// </summary>
		private void _returnValveNum_ValueChanged(object sender, EventArgs e)
		{
			NotifyUpdate();
		}

		/// <summary>
		/// Holds the tooltip made by the last hover; it stays null before the first hover.
		/// </summary>
		private PictureToolTip _pictureToolTip = null;
		/// <summary>
		/// Settings last passed to SetControl; the mode-switch handler reads it to restore values,
		/// and it is null when nothing or null was passed.
		/// </summary>
		private TrackInterpolationSetting _settings;

		private void _infoPictureBox_MouseHover(object sender, EventArgs e)
		{
			// A new tooltip window is made on each hover and closed on MouseLeave.
			_pictureToolTip = new PictureToolTip();
			_pictureToolTip.Image = MachiningResource.swing;
			_pictureToolTip.Text = "Return Value Description";
			_pictureToolTip.Show();
			// The tooltip is placed just below the info icon, in screen coordinates.
			var pt = this._infoPictureBox.PointToScreen(new Point(0, 0));
			// The tooltip is placed after Show, using the icon's top-left corner in screen
			// coordinates shifted down by the icon's height.
			_pictureToolTip.Location = new Point(pt.X, pt.Y + this._infoPictureBox.Height);
		}

		private void _infoPictureBox_MouseLeave(object sender, EventArgs e)
		{
			// The null check covers a MouseLeave that comes before any hover has made a tooltip.
			if (_pictureToolTip != null)
			{
				_pictureToolTip.Close();
			}
		}

		private void _axisList_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The designer sets wide starting limits, such as -100000 to 100000 for the offset field
		/// and slider; ResetSliderRange and the track setters narrow them later, and BuildControls
		/// replaces the designer's texts and combo items.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_groupRail = new GroupBox();
			this._strategyCombo = new ComboBox();
			this._strategyLabel = new Label();
			this._pictureBox = new PictureBox();
			this._projectionPanel = new Panel();
			this._swingColorBlock = new Panel();
			this._infoPictureBox = new PictureBox();
			this.m_labStartDis = new Label();
			this._returnValveNum = new NumericUpDown();
			this.m_labEndDis = new Label();
			this.m_numEndDis = new NumericUpDown();
			this._rangeSlider = new RangeSlider();
			this._returnValveLabel = new Label();
			this.m_numStartDis = new NumericUpDown();
			this._offsetPanel = new Panel();
			this._slider = new SliderEx();
			this._offsetNum = new NumericUpDown();
			this._offsetLabel = new Label();
			this.m_groupRail.SuspendLayout();
			((ISupportInitialize)(this._pictureBox)).BeginInit();
			this._projectionPanel.SuspendLayout();
			((ISupportInitialize)(this._infoPictureBox)).BeginInit();
			((ISupportInitialize)(this._returnValveNum)).BeginInit();
			((ISupportInitialize)(this.m_numEndDis)).BeginInit();
			((ISupportInitialize)(this.m_numStartDis)).BeginInit();
			this._offsetPanel.SuspendLayout();
			((ISupportInitialize)(this._offsetNum)).BeginInit();
			this.SuspendLayout();
			// 
			// m_groupRail
			// 
			this.m_groupRail.BackColor = Color.White;
			this.m_groupRail.Controls.Add(this._strategyCombo);
			this.m_groupRail.Controls.Add(this._strategyLabel);
			this.m_groupRail.Controls.Add(this._pictureBox);
			this.m_groupRail.Controls.Add(this._projectionPanel);
			this.m_groupRail.Controls.Add(this._offsetPanel);
			this.m_groupRail.Dock = DockStyle.Fill;
			this.m_groupRail.Location = new Point(0, 0);
			this.m_groupRail.Margin = new Padding(2);
			this.m_groupRail.Name = "m_groupRail";
			this.m_groupRail.Padding = new Padding(2);
			this.m_groupRail.Size = new Size(458, 279);
			this.m_groupRail.TabIndex = 1;
			this.m_groupRail.TabStop = false;
			// 
			// _strategyCombo
			// 
			this._strategyCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this._strategyCombo.FormattingEnabled = true;
			this._strategyCombo.Items.AddRange(new object[] {
				"Fixed",
				"Distance",
				"Projection motion"});
			this._strategyCombo.Location = new Point(5, 33);
			this._strategyCombo.Margin = new Padding(2);
			this._strategyCombo.Name = "_strategyCombo";
			this._strategyCombo.Size = new Size(254, 21);
			this._strategyCombo.TabIndex = 2;
			this._strategyCombo.SelectedIndexChanged += new EventHandler(this._strategyCombo_SelectedIndexChanged);
			// 
			// _strategyLabel
			// 
			this._strategyLabel.AutoSize = true;
			this._strategyLabel.Location = new Point(3, 10);
			this._strategyLabel.Margin = new Padding(2, 0, 2, 0);
			this._strategyLabel.Name = "_strategyLabel";
			this._strategyLabel.Size = new Size(46, 13);
			this._strategyLabel.TabIndex = 0;
			this._strategyLabel.Text = "Strategy";
			// 
			// _pictureBox
			// 
			this._pictureBox.Location = new Point(274, 34);
			this._pictureBox.Margin = new Padding(2);
			this._pictureBox.Name = "_pictureBox";
			this._pictureBox.Size = new Size(176, 148);
			this._pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			this._pictureBox.TabIndex = 4;
			this._pictureBox.TabStop = false;
			// 
			// _projectionPanel
			// 
			this._projectionPanel.Controls.Add(this._swingColorBlock);
			this._projectionPanel.Controls.Add(this._infoPictureBox);
			this._projectionPanel.Controls.Add(this.m_labStartDis);
			this._projectionPanel.Controls.Add(this._returnValveNum);
			this._projectionPanel.Controls.Add(this.m_labEndDis);
			this._projectionPanel.Controls.Add(this.m_numEndDis);
			this._projectionPanel.Controls.Add(this._rangeSlider);
			this._projectionPanel.Controls.Add(this._returnValveLabel);
			this._projectionPanel.Controls.Add(this.m_numStartDis);
			this._projectionPanel.Location = new Point(5, 131);
			this._projectionPanel.Name = "_projectionPanel";
			this._projectionPanel.Size = new Size(258, 143);
			this._projectionPanel.TabIndex = 11;
			// 
			// _swingColorBlock
			// 
			this._swingColorBlock.BackColor = Color.Orange;
			this._swingColorBlock.Location = new Point(100, 77);
			this._swingColorBlock.Name = "_swingColorBlock";
			this._swingColorBlock.Size = new Size(20, 20);
			this._swingColorBlock.TabIndex = 14;
			// 
			// _infoPictureBox
			// 
			this._infoPictureBox.Image = MachiningResource.info;
			this._infoPictureBox.Location = new Point(127, 75);
			this._infoPictureBox.Name = "_infoPictureBox";
			this._infoPictureBox.Size = new Size(24, 24);
			this._infoPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			this._infoPictureBox.TabIndex = 13;
			this._infoPictureBox.TabStop = false;
			this._infoPictureBox.MouseLeave += new EventHandler(this._infoPictureBox_MouseLeave);
			this._infoPictureBox.MouseHover += new EventHandler(this._infoPictureBox_MouseHover);
			// 
			// m_labStartDis
			// 
			this.m_labStartDis.AutoSize = true;
			this.m_labStartDis.Location = new Point(1, 11);
			this.m_labStartDis.Margin = new Padding(2, 0, 2, 0);
			this.m_labStartDis.Name = "m_labStartDis";
			this.m_labStartDis.Size = new Size(179, 13);
			this.m_labStartDis.TabIndex = 5;
			this.m_labStartDis.Text = "Offset distance of the start point(mm)";
			// 
			// _returnValveNum
			// 
			this._returnValveNum.DecimalPlaces = 2;
			this._returnValveNum.Location = new Point(188, 78);
			this._returnValveNum.Margin = new Padding(2);
			this._returnValveNum.Maximum = new decimal(new int[] {
				1000,
				0,
				0,
				0});
			this._returnValveNum.Name = "_returnValveNum";
			this._returnValveNum.Size = new Size(65, 20);
			this._returnValveNum.TabIndex = 10;
			this._returnValveNum.Value = new decimal(new int[] {
				150,
				0,
				0,
				0});
			this._returnValveNum.ValueChanged += new EventHandler(this._returnValveNum_ValueChanged);
			// 
			// m_labEndDis
			// 
			this.m_labEndDis.AutoSize = true;
			this.m_labEndDis.Location = new Point(1, 47);
			this.m_labEndDis.Margin = new Padding(2, 0, 2, 0);
			this.m_labEndDis.Name = "m_labEndDis";
			this.m_labEndDis.Size = new Size(177, 13);
			this.m_labEndDis.TabIndex = 6;
			this.m_labEndDis.Text = "Offset distance of the end point(mm)";
			// 
			// m_numEndDis
			// 
			this.m_numEndDis.DecimalPlaces = 2;
			this.m_numEndDis.Location = new Point(188, 44);
			this.m_numEndDis.Margin = new Padding(2);
			this.m_numEndDis.Maximum = new decimal(new int[] {
				100000,
				0,
				0,
				0});
			this.m_numEndDis.Name = "m_numEndDis";
			this.m_numEndDis.Size = new Size(65, 20);
			this.m_numEndDis.TabIndex = 9;
			this.m_numEndDis.ValueChanged += new EventHandler(this.m_numEndDis_ValueChanged);
			// 
			// _rangeSlider
			// 
			this._rangeSlider.BackColor = Color.FromArgb(128, 255, 128);
			this._rangeSlider.BlockColor = Color.GhostWhite;
			this._rangeSlider.Location = new Point(3, 113);
			this._rangeSlider.Margin = new Padding(2, 2, 2, 2);
			this._rangeSlider.MaxLimit = 1000D;
			this._rangeSlider.MaxValue = 400D;
			this._rangeSlider.MinGap = 0D;
			this._rangeSlider.MinLimit = 0D;
			this._rangeSlider.MinValue = 0D;
			this._rangeSlider.Name = "_rangeSlider";
			this._rangeSlider.Precision = 2;
			this._rangeSlider.Size = new Size(250, 19);
			this._rangeSlider.Symetry = false;
			this._rangeSlider.TabIndex = 12;
			this._rangeSlider.MouseMove += new MouseEventHandler(this._rangeSlider_MouseMove);
			// 
			// _returnValveLabel
			// 
			this._returnValveLabel.AutoSize = true;
			this._returnValveLabel.Location = new Point(1, 80);
			this._returnValveLabel.Margin = new Padding(2, 0, 2, 0);
			this._returnValveLabel.Name = "_returnValveLabel";
			this._returnValveLabel.Size = new Size(90, 13);
			this._returnValveLabel.TabIndex = 7;
			this._returnValveLabel.Text = "Return valve(mm)";
			// 
			// m_numStartDis
			// 
			this.m_numStartDis.DecimalPlaces = 2;
			this.m_numStartDis.Location = new Point(189, 9);
			this.m_numStartDis.Margin = new Padding(2);
			this.m_numStartDis.Maximum = new decimal(new int[] {
				100000,
				0,
				0,
				0});
			this.m_numStartDis.Name = "m_numStartDis";
			this.m_numStartDis.Size = new Size(65, 20);
			this.m_numStartDis.TabIndex = 8;
			this.m_numStartDis.ValueChanged += new EventHandler(this.m_numStartDis_ValueChanged);
			// 
			// _offsetPanel
			// 
			this._offsetPanel.Controls.Add(this._slider);
			this._offsetPanel.Controls.Add(this._offsetNum);
			this._offsetPanel.Controls.Add(this._offsetLabel);
			this._offsetPanel.Location = new Point(5, 59);
			this._offsetPanel.Name = "_offsetPanel";
			this._offsetPanel.Size = new Size(258, 63);
			this._offsetPanel.TabIndex = 13;
			// 
			// _slider
			// 
			this._slider.AllowEdit = true;
			this._slider.BackColor = Color.Transparent;
			this._slider.FineTune = false;
			this._slider.FineTuneDelta = 1D;
			this._slider.Font = new Font("Microsoft Sans Serif", 8F);
			this._slider.InnerMaxLimit = 100000D;
			this._slider.InnerMinLimit = -100000D;
			this._slider.IsExtAxis = false;
			this._slider.LargeDelta = 10D;
			this._slider.Location = new Point(3, 36);
			this._slider.Name = "_slider";
			this._slider.OuterMaxLimit = 100D;
			this._slider.OuterMinLimit = 0D;
			this._slider.RubberBandMode = false;
			this._slider.ShowButtons = true;
			this._slider.ShowLimits = true;
			this._slider.ShowSliderValue = true;
			this._slider.Size = new Size(251, 18);
			this._slider.SmallDelta = 1D;
			this._slider.TabIndex = 1;
			this._slider.Text = "sliderEx1";
			this._slider.Value = 0D;
			this._slider.ValueChanged += new EventHandler(this._slider_ValueChanged);
			// 
			// _offsetNum
			// 
			this._offsetNum.Location = new Point(189, 10);
			this._offsetNum.Maximum = new decimal(new int[] {
				100000,
				0,
				0,
				0});
			this._offsetNum.Minimum = new decimal(new int[] {
				100000,
				0,
				0,
				-2147483648});
			this._offsetNum.Name = "_offsetNum";
			this._offsetNum.Size = new Size(65, 20);
			this._offsetNum.TabIndex = 1;
			this._offsetNum.ValueChanged += new EventHandler(this._offsetNum_ValueChanged);
			// 
			// _offsetLabel
			// 
			this._offsetLabel.AutoSize = true;
			this._offsetLabel.Location = new Point(1, 14);
			this._offsetLabel.Name = "_offsetLabel";
			this._offsetLabel.Size = new Size(78, 13);
			this._offsetLabel.TabIndex = 0;
			this._offsetLabel.Text = "Offset distance";
			// 
			// UCTargetConfigLinearTrack
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.m_groupRail);
			this.Margin = new Padding(2);
			this.Name = "UCTargetConfigLinearTrack";
			this.Size = new Size(458, 279);
			this.m_groupRail.ResumeLayout(false);
			this.m_groupRail.PerformLayout();
			((ISupportInitialize)(this._pictureBox)).EndInit();
			this._projectionPanel.ResumeLayout(false);
			this._projectionPanel.PerformLayout();
			((ISupportInitialize)(this._infoPictureBox)).EndInit();
			((ISupportInitialize)(this._returnValveNum)).EndInit();
			((ISupportInitialize)(this.m_numEndDis)).EndInit();
			((ISupportInitialize)(this.m_numStartDis)).EndInit();
			this._offsetPanel.ResumeLayout(false);
			this._offsetPanel.PerformLayout();
			((ISupportInitialize)(this._offsetNum)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
