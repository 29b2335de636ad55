/*
 * A tool-window control that edits one TargetConfigSetting across three tabs: robot configuration,
 * tool-axis settings, and external axes (a positioner in slot 0 and a linear track from slot 1).
 * The constructor wires the child controls, loads the local config into every page, moves the
 * station's track to the stored values, and shows either the parent or the local config depending
 * on the Inherit flag. The Preview button draws station graphics through the GraphicDraw singleton
 * for the selected tab, always from a clone filled by GetCurrentSetting. OK validates the track
 * offsets, copies the controls into _TargetConfig, passes it to the save callback and raises
 * CloseEvent. The robot joints captured in BeforeShowToolWindow are restored in
 * AfterHideToolWindow.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Selection;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.AppFx
{
	public class UCTargetConfig : UserControl, IToolWindowCtrl
	{
		/// <summary>
		/// Added to a child control's height to leave room for the tab header strip; for example, a
		/// robot configuration control 363 high gives m_tab a height of 389.
		/// </summary>
		private const int TabHeight = 26;

		/// <summary>
		/// Converts the first sample for the robot jump and supplies the axis data for the polar
		/// graphic.
		/// </summary>
		private TargetConfigOptimizer _tcOptimizer;
		/// <summary>
		/// Null when there is no parent; the constructor then hides the inherit button and the
		/// control only edits the local config.
		/// </summary>
		private TargetConfigSetting _parentConfig;
		/// <summary>
		/// The local config that OK writes to; previews work on clones of it.
		/// </summary>
		private TargetConfigSetting _TargetConfig;
		private StationSetting _stationSetting;
		/// <summary>
		/// Set only as the constructor's last step, so PreviewFirstTarget does nothing while the
		/// pages are still being filled.
		/// </summary>
		private bool _canJump;

		/// <summary>
		/// Subscribed with the constructor's onSave and invoked on OK with _TargetConfig by ref, so
		/// the handler may replace the object.
		/// </summary>
		private event SaveSettings save;

		/// <summary>
		/// Assignment order matters: _hideRobotConfig, _targets and StationSetting must be set
		/// before InitWithTargetConfig, because InitTabs reads HasExAxis and UpdatePage reads the
		/// track and _hideRobotConfig.
		/// </summary>
		public UCTargetConfig(PathConvertSettings convertSettings, TargetConfigSetting Config, TargetConfigSetting ConfigParent, bool hideRobotConfig, List<TargetInfo> targets, TargetConfigOptimizer configOptimizer, SaveSettings onSave)
		{
			_targets = targets;
			_hideRobotConfig = hideRobotConfig;
			InitializeComponent();
			StationSetting = convertSettings._robotConfigSettings;
			// Resetting the rotary table redraws the tool-axis graphic view.
			_rotaryTableControl.ResetHandle += _toolAxisControl.UpdateGraphicView;
			_toolAxisControl.UCTargetConfig = this;
			BuildControls();
			save += onSave;
			_tcOptimizer = configOptimizer;
			_parentConfig = ConfigParent;
			// Pages are always filled from the local Config first; when a parent exists they are
			// refilled below from whichever config applies.
			InitWithTargetConfig(Config); //its size will change
			// The track follows the parent only when a parent exists and Config.Inherit is set.
			UpdateLinearTrack(_parentConfig != null && Config.Inherit ? _parentConfig : Config);
			GraphicDraw.Instance.UpdataList(_targets, StationSetting.WorkObject);
			if (_parentConfig == null)
			{
				btInherit.Visible = false;
			}
			else
			{
				_inherit = Config.Inherit;
				btInherit.Visible = true;
				UpdateBtInheirtText(_inherit);
				EnableControls(!_inherit);
				if (_inherit)
					UpdatePage(_parentConfig);
				else
					UpdatePage(_TargetConfig);
			}
			_canJump = true;
		}

		/// <summary>
		/// Puts each logical track axis of the station's mechanism at the CurrentValue stored in
		/// tcs, then lists the config's track joint settings in the combo.
		/// </summary>
		void UpdateLinearTrack(TargetConfigSetting tcs)
		{
			// sync the linear track with tcs
			if (_stationSetting.Track != null)
			{
				var track = _stationSetting.Track;
				var jointValues = track.Mechanism.GetJointValues();
				var axis = track.GetLogicalAxis();
				for (int i = 0; i < axis.Length; i++)
				{
					// Logical axis numbers map to ExAxisSetting slots by subtracting 6, so axis 7
					// reads slot 1, the slot the rest of the class treats as the track.
					var exAxisSetting = tcs.ExAxisSetting[axis[i] - 6] as TrackInterpolationSetting;
					// Scaled by 1/1000 into the mechanism's units; a CurrentValue of 1500 becomes
					// 1.5.
					jointValues[i] = exAxisSetting.CurrentValue / 1000.0;
				}
				_stationSetting.Track.Mechanism.SetJointValues(jointValues, false);
			}

			// Only TrackInterpolationSetting entries are listed, in ExAxisSetting order, so combo
			// index i is used as mechanism joint i elsewhere.
			_trackJointCombo.Items.Clear();
			foreach (var setting in tcs.ExAxisSetting)
			{
				if (setting != null && setting is TrackInterpolationSetting)
				{
					_trackJointCombo.Items.Add(setting);
				}
			}

			if (_trackJointCombo.Items.Count > 0)
			{
				// A single track joint and several joints get different strategy choices in the
				// track control.
				if (_trackJointCombo.Items.Count == 1)
					_trackControl.SetStrategyCombo(true);
				else
					_trackControl.SetStrategyCombo(false);
				// Items.Clear leaves no selection, so this raises SelectedIndexChanged and
				// ChangeTrackJoint loads joint 0 into the track control. With no items, the track
				// control keeps what it held before.
				_trackJointCombo.SelectedIndex = 0;

			}
		}

		public StationSetting StationSetting
		{
			get
			{
				return _stationSetting;
			}
			// Also hands the station to the rotary table control so both read the same robot,
			// track and work object.
			set
			{
				_stationSetting = value;
				_rotaryTableControl.StationSetting = _stationSetting;
			}
		}

		/// <summary>
		/// The button names the action a click would take: while inheriting it offers the local
		/// settings.
		/// </summary>
		private void UpdateBtInheirtText(bool isInherit)
		{
			if (isInherit)
				btInherit.Text = Resources.ActivateLocalSettings;
			else
				btInherit.Text = Resources.InheritParentSettings;
		}

		/// <summary>
		/// Replaces the designer's fixed texts with resource strings and routes track-control edits
		/// to OnLinearTrackUpdate.
		/// </summary>
		private void BuildControls()
		{
			btnPreview.Text = Resources.Preview;
			m_BtnOK.Text = Resources.TARGETCONFIG_OK;
			btnCancel.Text = Resources.Cancel;
			_tabRobotConfig.Text = Resources.TARGETCONFIG_ROBOT_CONFIGURATION;
			_tabAxis.Text = Resources.TARGETCONFIG_AXIS_SETTING;
			_tabExAxis.Text = Resources.TARGETCONFIG_EXTERNAL_AXIS;
			btInherit.Text = Resources.InheritParentSettings;
			_trackControl.OnUpdate = OnLinearTrackUpdate;
		}

		private void InitWithTargetConfig(TargetConfigSetting Config)
		{
			_TargetConfig = Config;
			InitTabs();
		}

		/// <summary>
		/// Invoked with false when the tool window is shown and true when it is hidden; null is
		/// allowed.
		/// </summary>
		public Action<bool> EnableUI { get; set; }

		/// <summary>
		/// Used as the local Z offset of every drawn track point and passed to the envelope
		/// calculation.
		/// </summary>
		public double LinearTrackPreviewHeight { get; set; }

		private bool _hideRobotConfig;
		private bool _inherit = false;

		/// <summary>
		/// Disables the tool-axis, track and rotary editors while inheriting; the robot
		/// configuration page stays enabled.
		/// </summary>
		private void EnableControls(bool bEnable)
		{
			_toolAxisControl.Enabled = bEnable;
			_trackControl.Enabled = bEnable;
			_rotaryTableControl.Enabled = bEnable;
			_trackJointCombo.Enabled = bEnable;
		}

		/// <summary>
		/// Loads config into each child page, then re-sizes the tab control for the current tab.
		/// </summary>
		private void UpdatePage(TargetConfigSetting config)
		{
			_robotConfigurationControl.CheckRobotConfig(config.Config, _hideRobotConfig);
			_toolAxisControl.CheckAxisSettings(config.AxisSettings);
			_toolAxisControl.update += m_UCTargetConfigPage2_update;
			// Slot 0 is only treated as a positioner and slot 1 only as a track when their
			// SettingType says so.
			if (config.ExAxisSetting[0] != null && config.ExAxisSetting[0].SettingType == SettingType.POSITIONER)
			{
				_rotaryTableControl.SetControl(config.ExAxisSetting[0] as PositionerInterpolationSetting);
				_rotaryTableControl.CheckPMSettings();
			}
			if (config.ExAxisSetting[1] != null && config.ExAxisSetting[1].SettingType == SettingType.TRACK)
			{
				// ChangeTrackJoint first saves the track control into the previously selected
				// joint, then loads the combo's current joint.
				ChangeTrackJoint();
			}
			LayoutPage(m_tab.SelectedTab);
		}

		#region draw property pages


		/// <summary>
		/// Called once from the constructor; it removes pages that do not apply and fills the rest
		/// from _TargetConfig.
		/// </summary>
		private void InitTabs()
		{
			// Each tab switch re-runs LayoutPage, which resizes m_tab and refreshes that page's
			// preview.
			m_tab.Selected += new TabControlEventHandler(m_tab_Selected);

			if (_hideRobotConfig)
			{
				m_tab.TabPages.Remove(_tabRobotConfig);
			}

			// Should only remove "External Axis" page when there is not external axis at all.
			if (!_stationSetting.HasExAxis)
			{
				m_tab.TabPages.Remove(_tabExAxis);
			}

			UpdatePage(_TargetConfig);
		}


		/// <summary>
		/// Raised by the tool-axis control and also called when the axis tab is laid out; with an
		/// empty target list nothing is drawn.
		/// </summary>
		void m_UCTargetConfigPage2_update()
		{
			if (_targets.Count > 0)
			{
				PreviewAxisSettings();
			}
		}

		/// <summary>
		/// Lower edge in the parent's coordinates; a control at Y 193 that is 21 high gives 214.
		/// </summary>
		int BottomOf(Control control)
		{
			return control.Location.Y + control.Size.Height;
		}

		/// <summary>
		/// Sets m_tab's height from the content of the given page and chooses which footer buttons
		/// show.
		/// </summary>
		private void LayoutPage(TabPage page)
		{
			//
			// Switch to a different page
			// The whole panel's size changes,
			// but the robot configuration page has a special size.
			//
			Point tabLocation = m_tab.Bounds.Location;
			int width = m_tab.Bounds.Width;
			int height = TabHeight;
			if (page == _tabRobotConfig)
			{
				m_BtnGetConfiguration.Visible = true;
				// Runs every time the robot page is laid out and opens the joint jog window for
				// the active task's mechanism.
				InitJogWindow();
				m_tab.Bounds = new Rectangle(tabLocation, new Size(width, _robotConfigurationControl.Height + TabHeight));

				btnPreview.Text = Resources.Preview;

			}
			else if (page == _tabExAxis)
			{
				m_BtnGetConfiguration.Visible = false;
				// The hidden Get Configuration button's spot (87, 7) is reused for the inherit
				// button.
				this.btInherit.Location = this.m_BtnGetConfiguration.Location;
				// Stacks the visible editors from the top. With a positioner at Y -2 and 181 high,
				// h = 10 + 179 + 5 = 194; the combo goes to 194 (bottom 215), the track to 220
				// (bottom 450), h becomes 455, and the final margin makes 465. Without a
				// positioner the combo starts at 10 and the total is 281.
				int h = 10;
				const int gap = 5;
				// Visibility is decided from _TargetConfig even when the parent config is shown.
				if (_TargetConfig.ExAxisSetting[0] != null && _TargetConfig.ExAxisSetting[0].SettingType == SettingType.POSITIONER)
				{
					_rotaryTableControl.Visible = true;
					h += BottomOf(_rotaryTableControl) + gap;
				}
				else
				{
					_rotaryTableControl.Visible = false;
				}

				if (_TargetConfig.ExAxisSetting[1] != null && _TargetConfig.ExAxisSetting[1].SettingType == SettingType.TRACK)
				{
					_trackControl.Visible = true;
					_trackJointCombo.Visible = true;
					_trackJointCombo.Location = new Point { X = _trackJointCombo.Location.X, Y = h };
					_trackControl.Location = new Point { X = _trackControl.Location.X, Y = BottomOf(_trackJointCombo) + gap };
					h = BottomOf(_trackControl) + gap;
				}
				else
				{
					_trackControl.Visible = false;
				}
				h += 10;
				m_tab.Bounds = new Rectangle(tabLocation, new Size(width, h));
				// Redraws the external-axis preview for the page just shown.
				OnLinearTrackUpdate();
				btnPreview.Text = Resources.Preview;

			}
			else if (page == _tabAxis)
			{
				// The axis page draws its preview on entry, and the Preview button text changes
				// because its click runs the reachability path on this tab.
				m_UCTargetConfigPage2_update();
				m_BtnGetConfiguration.Visible = false;
				this.btInherit.Location = this.m_BtnGetConfiguration.Location;
				m_tab.Bounds = new Rectangle(tabLocation, new Size(width, _toolAxisControl.Height + TabHeight));
				btnPreview.Text = Resources.Reachablity;
			}
		}



		private void m_tab_Selected(object sender, TabControlEventArgs e)
		{
			LayoutPage(e.TabPage);
		}

		// presave - copy the selected setting to m_config
		private void SaveExAxisSettings(ExtAxisInterplationSetting[] exAxisSetting)
		{
			if (exAxisSetting[0] != null && exAxisSetting[0].SettingType == SettingType.POSITIONER)
			{
				_rotaryTableControl.OutputRotaryTableSetting(exAxisSetting[0] as PositionerInterpolationSetting);
			}

			//save the moments last time before exit.
			if (_selectedTrackJointSetting != null)
			{
				_trackControl.Save(_selectedTrackJointSetting);
			}
		}

		#endregion

		#region preview

		//return the preview result.
		public bool PreviewRobotConfig()
		{
			RobotConfig config = new RobotConfig();
			_robotConfigurationControl.SaveRobotConfig(config);

			double[] joint = _stationSetting.Robot.GetJointValues();
			ForwardKinematicsResult pStatus;
			var tag = _stationSetting.Robot.CalculateForwardKinematics(joint, out pStatus);

			var jointvalues = new double[10];
			string info = string.Empty;
			var kin = new Kin();
			kin.DefineRobotDH(_stationSetting.Robot);
			kin.GetIKSolutionInConfig(tag, config.config, out jointvalues, out info);
			if (string.IsNullOrEmpty(info))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Converts only the first sample, using a clone filled with the unsaved page values, and
		/// jumps the robot there when a target comes back.
		/// </summary>
		public void PreviewFirstTarget()
		{
			if (_canJump)
			{
				var tcsTemp = _TargetConfig.Clone();
				GetCurrentSetting(tcsTemp);
				RobotTarget robotTarget = _tcOptimizer.ConvertFirstSample(tcsTemp);
				if (robotTarget != null)
				{
					RobotJump.RobotJumpTo(robotTarget);
				}
			}
		}

		/// <summary>
		/// Type index 0 draws the follow preview, 1 the fixed-tool preview and 2 the about-Z
		/// preview, all using the same Z angle; other indices draw nothing.
		/// </summary>
		private void PreviewAxisSettings()
		{
			if (_toolAxisControl.m_cmbType.SelectedIndex == 0)
			{
				GraphicDraw.Instance.DrawPrewviewFollow((double)_toolAxisControl.m_numAngleZ.Value);
			}
			else if (_toolAxisControl.m_cmbType.SelectedIndex == 1)
			{
				GraphicDraw.Instance.DrawPrewviewFixtool((double)_toolAxisControl.m_numAngleZ.Value);
			}
			else if (_toolAxisControl.m_cmbType.SelectedIndex == 2)
			{
				showZAxisRot();
			}
		}

		private void showZAxisRot()
		{
			// The second radio button selects the false variant of the about-Z preview.
			if (_toolAxisControl.m_radSecond.Checked)
			{
				GraphicDraw.Instance.DrawPrewviewAxisAboutZ(_stationSetting.WorkObject, false, (double)_toolAxisControl.m_numAngleZ.Value);
			}
			else
			{
				GraphicDraw.Instance.DrawPrewviewAxisAboutZ(_stationSetting.WorkObject, true, (double)_toolAxisControl.m_numAngleZ.Value);
			}
		}

		/// <summary>
		/// Changes one track joint and keeps the others; offset is in mechanism units.
		/// </summary>
		private void SetOffsetForLinearTrack(int axis, double offset)
		{
			var trackValues = _stationSetting.Track.Mechanism.GetJointValues();
			trackValues[axis] = offset;
			_stationSetting.Track.Mechanism.SetJointValues(trackValues, false);
		}

		/// <summary>
		/// Call sites pass 4.0 as the line width and 0.1 as the radius, the same pair the direct
		/// DrawCircle calls use.
		/// </summary>
		private void DrawPoints(List<Vector3> points, double lineWidth, double radius, Color pointColor)
		{
			foreach (var p in points)
			{
				GraphicDraw.Instance.DrawCircle(
					new Matrix4(p, Matrix4.Identity.Quaternion), radius, lineWidth, pointColor);
			}
		}

		/// <summary>
		/// Draws orange segments between consecutive targets from the first line's start index to
		/// the last line's end index. For a start of 3 and an end of 7, i runs 4 to 6, giving
		/// segments 3-4, 4-5 and 5-6. A null or empty list draws nothing.
		/// </summary>
		private void DrawSwingLines(List<KeyMotionLine> lines)
		{
			if (lines != null && lines.Count > 0)
			{
				for (int i = lines[0].StartPoint.TargetIndex + 1; i < lines.Last().EndPoint.TargetIndex; i++)
				{
					GraphicDraw.Instance.DrawLine(
						_targets[i - 1].MatInWobj0.Translation / 1000, _targets[i].MatInWobj0.Translation / 1000, 2, Color.Orange);
				}
			}
		}

		/// <summary>
		/// Converts toolPath with the unsaved page values and returns one flag per input target,
		/// read from the solved state of the node at the same position.
		/// </summary>
		private List<bool> CalcReachability(List<TargetInfo> toolPath)
		{
			List<bool> reachable = new List<bool>();
			var tcsTemp = _TargetConfig.Clone();
			GetCurrentSetting(tcsTemp);
			var settings = new PathConvertSettings(tcsTemp, _stationSetting, _stationSetting.BaseTooling);

			List<RobotInstructionNode> path;
			ConfigurationResult result = new ConfigurationResult();
			ConvertCalculator.ConvertTargetInfo2RobotPathNode(toolPath, settings, out path, ref result);

			for (int i = 0; i < toolPath.Count; i++)
			{
				reachable.Add(path[i].Target1.IsSolved);
			}

			return reachable;
		}

		/// <summary>
		/// Moves the track joint for the fixed-point strategy, then draws the positioner direction
		/// and the track envelope for the chosen track strategy.
		/// </summary>
		private void PreviewExAxisSetting()
		{
			//3. External Axis
			if (_trackControl._strategyCombo.SelectedIndex == 0)
			{
				int activeIndex = _trackJointCombo.SelectedIndex;
				// No selection (-1) falls back to joint 0.
				if (activeIndex < 0) activeIndex = 0;
			
				SetOffsetForLinearTrack(activeIndex, _trackControl.Offset / 1000.0);
			}

			// Every drawing below needs at least one target.
			if (_targets.Count > 0)
			{
				// rotary table direction preview
				var positionerSetting = _TargetConfig.ExAxisSetting[0];
				// Positioner type 0 draws no direction. Type 2 anchors the dotted line at the
				// first target and type 1 anchors it at the work object frame.
				if (positionerSetting != null && positionerSetting.SettingType == SettingType.POSITIONER && _rotaryTableControl.m_comType.SelectedIndex != 0)
				{
					if (_rotaryTableControl.m_comType.SelectedIndex == 2)
					{
						// Uses the active work object of the active station task, not
						// _stationSetting.WorkObject.
						var matWobj = (Project.ActiveProject as Station).ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
						var firstTarget = _targets[0];
						// The first target's position is scaled by 1/1000 and moved into world
						// space by the work object matrix; the target's own axes are kept.
						var targetPosition = firstTarget.Mat.Translation / 1000;
						var matTarget = new Matrix4(firstTarget.Mat.x, firstTarget.Mat.y, firstTarget.Mat.z,
							new Vector4(targetPosition.TransformPoint(matWobj, Matrix4.Identity), 1));
						// The angle is in degrees in the work object's XY plane, so 90 gives the
						// direction (0, 1, 0) before it is turned into world space.
						double angle = (double)_rotaryTableControl.m_numValue.Value;
						var direction = new Vector3(1, 0, 0);
						direction.x = System.Math.Cos(angle * System.Math.PI / 180);
						direction.y = System.Math.Sin(angle * System.Math.PI / 180);
						var directionInWorld = direction.TransformVector(matWobj, Matrix4.Identity);
						GraphicDraw.Instance.DrawPrewviewDotLine(matTarget, directionInWorld, 1);
					}
					else if (_rotaryTableControl.m_comType.SelectedIndex == 1)
					{
						var matWobj = (Project.ActiveProject as Station).ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
						double angle = (double)_rotaryTableControl.m_numValue.Value;
						var direction = new Vector3(1, 0, 0);
						direction.x = System.Math.Cos(angle * System.Math.PI / 180);
						direction.y = System.Math.Sin(angle * System.Math.PI / 180);
						var directionInWorld = direction.TransformVector(matWobj, Matrix4.Identity);
						GraphicDraw.Instance.DrawPrewviewDotLine(matWobj, directionInWorld, 1);
					}
				}

				var trackSetting = _TargetConfig.ExAxisSetting[1];
				if (trackSetting != null && trackSetting.SettingType == SettingType.TRACK)
				{
					const double lineWidth = 4.0;         // line width
					const double envelopWidth = 0.1;     //point radius
					const double trackPointRadius = 4.0; // radius of the track point.

					var currentPosition = Vector3.ZeroVector;
					double linearTrackSlideDistance = LinearTrackPreviewHeight;
					RAHelper.GetWorkObject(Station.ActiveStation.ActiveTask, "wobj0");

					// The envelope points come from the work object and track base world frames,
					// the targets and the slide distance.
					var matWobjInWorld = _stationSetting.WorkObject.ObjectFrame.GlobalMatrix;
					var matBaseInWorld = _stationSetting.Track.BaseFrame.GlobalMatrix;
					List<Vector3> p0s;
					//using wobj0 and track, calculate all software limits and plot the avaiable in a line.
					LinearTrackHelper.GetEnvelopLine(matWobjInWorld, matBaseInWorld, _targets, linearTrackSlideDistance, out p0s);

					var colors = new List<Color>();

					foreach (var p in p0s)
					{
						colors.Add(Color.LightGreen);
					}

					//2. there are the tooling settings. the first and the last position, skip the settings. just reachability
					List<TargetInfo> existance = new List<TargetInfo>();
					existance.Add(_targets[0]);
					existance.Add(_targets.Last());

					var status = CalcReachability(existance);

					if (!status[0])
						colors[0] = Color.Red;

					if (!status.Last())
						colors[colors.Count - 1] = Color.Red;

					for (int i = 0; i < p0s.Count; i++)
					{
						GraphicDraw.Instance.DrawCircle(
							new Matrix4(p0s[i], Matrix4.Identity.Quaternion), envelopWidth, lineWidth, colors[i]);
					}

					// draw preview lines
					int activeJointIndex = _trackJointCombo.SelectedIndex;
					if (activeJointIndex < 0) activeJointIndex = 0;
					Matrix4 toDrawOnRobotBase = Matrix4.Identity;

					// Index 0 draws one fixed point, 1 one point per envelope point along the
					// track, and 2 the swing pattern, as the inline comments say.
					if (_trackControl._strategyCombo.SelectedIndex == 0)
					{
						// show a point
						toDrawOnRobotBase = matBaseInWorld;
						// With three logical axes the point uses the fixed values of slots 1 to 3
						// as local (z, -y, x), each scaled by 1/1000. Otherwise the offset goes
						// along local X (500 gives 0.5) and the slide distance along local Z.
						if (_stationSetting.Track.GetLogicalAxis().Length == 3)
						{
							var x = _TargetConfig.ExAxisSetting[1] as TrackInterpolationSetting; // x
							var y = _TargetConfig.ExAxisSetting[2] as TrackInterpolationSetting; // y
							var z = _TargetConfig.ExAxisSetting[3] as TrackInterpolationSetting; // z
							toDrawOnRobotBase.TranslateLocal(z.FixedValue / 1000, -y.FixedValue / 1000, x.FixedValue / 1000);
						}
						else
						{
							toDrawOnRobotBase.TranslateLocal(_trackControl.Offset / 1000, 0, linearTrackSlideDistance);
						}
						GraphicDraw.Instance.DrawCircle(
							toDrawOnRobotBase, envelopWidth, trackPointRadius, Color.Black);

						var joints = _stationSetting.Track.Mechanism.GetJointValues();
						var jointsType = _stationSetting.Track.Mechanism.GetJointTypes();
						for (int i = 0; i < joints.Length; i++)
						{
							var trans = _stationSetting.Track.Mechanism.GetJointTransform(i);
						}

						SetOffsetForLinearTrack(activeJointIndex, _trackControl.Offset / 1000.0);
						currentPosition = toDrawOnRobotBase.Translation;
						// Every envelope point is joined to the single track point.
						foreach (var p0 in p0s)
						{
							GraphicDraw.Instance.DrawLine(p0, toDrawOnRobotBase.Translation, trackPointRadius, Color.Purple);

						}
					}
					else if (_trackControl._strategyCombo.SelectedIndex == 1)
					{
						//line
						List<Vector3> linePosition = new List<Vector3>();
						foreach (var p in p0s)
						{
							// The envelope point's X in the track base frame plus the offset,
							// clamped to the joint limits. Base-frame X 1.2 with offset 300 gives
							// 1.5, and limits [0, 1.4] cut it to 1.4.
							double x = p.TransformPoint(Matrix4.Identity, matBaseInWorld).x + _trackControl.Offset / 1000.0;
							double minimum, maximum;
							GetTrackLimits(activeJointIndex, out minimum, out maximum);
							if (x < minimum) x = minimum;
							else if (x > maximum) x = maximum;

							var toDraw = matBaseInWorld;
							toDraw.TranslateLocal(x, 0, linearTrackSlideDistance);

							linePosition.Add(toDraw.Translation);
						}
						// The joint is set to the first projected point's world X distance from
						// the base origin.
						SetOffsetForLinearTrack(activeJointIndex, linePosition[0].x - matBaseInWorld.Translation.x);
						DrawPoints(linePosition, trackPointRadius, envelopWidth, Color.Black);

						for (int i = 0; i < p0s.Count; i++)
						{
							GraphicDraw.Instance.DrawLine(
								p0s[i], linePosition[i], trackPointRadius, Color.Purple);

						}
					}
					else if (_trackControl._strategyCombo.SelectedIndex == 2)
					{
						// swing
						var p1 = matBaseInWorld;
						p1.TranslateLocal(_trackControl.FirstTargetOffset / 1000, 0, linearTrackSlideDistance);
						var p2 = matBaseInWorld;
						p2.TranslateLocal(_trackControl.LastTargetOffset / 1000, 0, linearTrackSlideDistance);
						currentPosition = (p1.Translation + p2.Translation) / 2;
						
						// The bend points sit halfway in Y between p1 and the mean envelope Y;
						// with p1.y 0 and a mean of 2 they lie at 1.
						var p3yValue = p1.Translation.y + (p0s.Average(item => item.y) - p1.Translation.y) / 2;

						List<Vector3> p3s = new List<Vector3>();
						foreach (var p in p0s)
						{
							p3s.Add(new Vector3(p.x, p3yValue, linearTrackSlideDistance));
						}

						var t1 = LinearTrackHelper.SplitLineEqually(p1.Translation, p2.Translation, 4);

						SetOffsetForLinearTrack(activeJointIndex, t1[0].x - matBaseInWorld.Translation.x);
						DrawPoints(t1, trackPointRadius, envelopWidth, Color.Black);

						// Envelope point i is joined through bend point i to split point i.
						for (int i = 0; i < p0s.Count; i++)
						{
							GraphicDraw.Instance.DrawLine(p0s[i], p3s[i], trackPointRadius, Color.Purple);
							GraphicDraw.Instance.DrawLine(p3s[i], t1[i], trackPointRadius, Color.Purple);
						}

						//calculate the swing lines
						var mat = matBaseInWorld;
						var wobj0Mat = _stationSetting.Wobj0.ObjectFrame.GlobalMatrix;
						//NOTE: Temporarily Transformat matrix, Translation By Mecthanical transformation,
						//because of users's inconvenience.
						TargetInfoHelper.MatM2MM(ref mat);
						TargetInfoHelper.MatM2MM(ref wobj0Mat);
						List<Vector3> projtected;

						var keylines = TranslateOriginMat2Wobj0LinearTrack.SimplifyPath(mat, wobj0Mat, _targets, 0.0, out projtected);
						List<KeyMotionLine> swingLines = new List<KeyMotionLine>();

						// Consecutive key lines whose X length is at most ReturnValve form one run
						// drawn in orange; a longer line closes the run. For lengths 10, 20, 500
						// and 15 with ReturnValve 100, the runs are [10, 20] and [15].
						for (int i = 0; i < keylines.Count; i++)
						{
							KeyMotionLine line = keylines[i];
							if (line.LengthInX() <= _trackControl.ReturnValve)
							{
								swingLines.Add(line);
							}
							else if (swingLines.Count > 0)
							{
								DrawSwingLines(swingLines);
								swingLines.Clear();
							}
						}
						// Draws the run still open after the last key line.
						if (swingLines.Count > 0)
						{
							DrawSwingLines(swingLines);
							swingLines.Clear();
						}
					}
				
					LookFrom(currentPosition.x, currentPosition.y, 20);
				}
			}
		}

		/// <summary>
		/// axis indexes the mechanism's joint limit arrays; callers pass the joint combo index, and
		/// the limits are in mechanism units.
		/// </summary>
		public void GetTrackLimits(int axis, out double min, out double max)
		{
			double[] mins;
			double[] maxs;
			_stationSetting.Track.Mechanism.GetJointLimits(out mins, out maxs);
			min = mins[axis];
			max = maxs[axis];
			return;
		}

		/// <summary>
		/// Minimum inclusive, maximum exclusive: with limits [0, 2], 0 passes and 2 fails.
		/// </summary>
		public bool IsOffsetInTrackLimits(int axis, double offset)
		{
			double minimum;
			double maximum;
			GetTrackLimits(axis, out minimum, out maximum);
			return offset >= minimum && offset < maximum;
		}

		/// <summary>
		/// Both the first and last target offsets are scaled by 1/1000 and must lie within the
		/// selected joint's limits.
		/// </summary>
		public bool CheckTrackSetting()
		{
			int activeJointIndex = _trackJointCombo.SelectedIndex;
			if (IsOffsetInTrackLimits(
				activeJointIndex, _trackControl.FirstTargetOffset / 1000.0) &&
				IsOffsetInTrackLimits(activeJointIndex, _trackControl.LastTargetOffset / 1000.0))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reacts only while the external-axis tab is shown. It stores the offset as the selected
		/// joint's fixed value, clears the old preview and redraws.
		/// </summary>
		private void OnLinearTrackUpdate()
		{
			if (m_tab.SelectedTab == _tabExAxis)
			{
				var trackJoint = _trackJointCombo.SelectedItem as TrackInterpolationSetting;
				if (trackJoint != null)
				{
					trackJoint.FixedValue = _trackControl.Offset;
					trackJoint.formateCurrent();
				}
				PreviewDelete();

				PreviewExAxisSetting();
			}
		}

		/// <summary>
		/// Computes axis values for a clone holding the unsaved page values and passes them to the
		/// tool-axis polar view.
		/// </summary>
		private void UpdatePolarGraphic()
		{
			var tcsTemp = _TargetConfig.Clone();
			GetCurrentSetting(tcsTemp);

			double[] axisValues;
			int[] jointType;
			_tcOptimizer.CalculateData(tcsTemp, out axisValues, out jointType);

			_toolAxisControl.UpdateGraphicView(5.0, axisValues, jointType);
		}

		/// <summary>
		/// Removes the axis points and dotted lines that earlier previews drew.
		/// </summary>
		private void PreviewDelete()
		{
			GraphicDraw.Instance.DeletePrewviewAxisPoints();
			GraphicDraw.Instance.DeletePrewviewDotLine();

		}

		#endregion

		#region LookFrom

		/// <summary>
		/// Returns the control of the first window that hosts a GraphicControl, or null when none
		/// does.
		/// </summary>
		GraphicControl GetGraphicsControl()
		{
			GraphicControl graphicsControl = null;
			foreach (Window window in UIEnvironment.Windows)
			{
				if (window.Control is GraphicControl)
				{
					graphicsControl = (GraphicControl)window.Control;
					break;
				}
			}
			return graphicsControl;
		}

		private void LookFrom(double x, double y, double z)
		{
		}

		#endregion

		#region PreviewIO

		/// <summary>
		/// Clears the old preview and refreshes the target list before drawing; with no targets it
		/// only shows a warning.
		/// </summary>
		private void m_BtnPreview_Click(object sender, EventArgs e)
		{
			PreviewDelete();
			GraphicDraw.Instance.UpdataList(_targets, StationSetting.WorkObject);
			if (_targets.Count == 0)
			{
				MessageBox.Show(Resources.TARGETCONFIG_NO_ROBOT_PATH_WARNING);

			}
			else
			{
				if (m_tab.SelectedTab == _tabRobotConfig)
				{
					PreviewRobotConfig();
				}
				else if (m_tab.SelectedTab == _tabExAxis)
				{
					PreviewExAxisSetting();
				}
				else if (m_tab.SelectedTab == _tabAxis)
				{
					// The axis tab runs the robot jump, the axis preview, the external-axis
					// preview and the polar graphic in that order.
					PreviewFirstTarget();
					PreviewAxisSettings();
					PreviewExAxisSetting();

					UpdatePolarGraphic();
				}

				GraphicDraw.Instance.SetProperViewForTargetSettings();
			}
		}

		#endregion

		#region data


		/// <summary>
		/// Writes the page values into the live local config, unlike the previews, which use
		/// clones.
		/// </summary>
		public void SaveSetting()
		{
			//to save the valid settings to TargetConfigSetting
			GetCurrentSetting(_TargetConfig);
		}

		/// <summary>
		/// Copies every page and the inherit flag into tcSetting; the track joint itself is written
		/// through _selectedTrackJointSetting.
		/// </summary>
		public void GetCurrentSetting(TargetConfigSetting tcSetting)
		{
			_robotConfigurationControl.SaveRobotConfig(tcSetting.Config);
			_toolAxisControl.SaveAxisSettings(tcSetting.AxisSettings);
			SaveExAxisSettings(tcSetting.ExAxisSetting);
			tcSetting.Inherit = _inherit;
		}
		#endregion

		#region events

		public string StrID
		{
			get { return strID; }
			set { strID = value; }
		}
		private string strID = string.Empty;

		/// <summary>
		/// OK and Cancel invoke it directly, so a handler must be attached before either button is
		/// used.
		/// </summary>
		public event EventHandler CloseEvent;

		/// <summary>
		/// A failed track limit check shows a message and leaves the window open without saving.
		/// </summary>
		private void m_btnOK_Click(object sender, EventArgs e)
		{
			CloseJoggingWindow();// Close the joint jog window.
			_stationSetting.Robot.GetJointValues();
			
			if (_TargetConfig.ExAxisSetting[1]!=null && _TargetConfig.ExAxisSetting[1].SettingType == SettingType.TRACK)
			{
				if (!CheckTrackSetting())
				{
					MessageBox.Show("The offset exceeds the joint limit, please check it!");
					return;
				}
			}

			SaveSetting();

			if (save != null)
			{
				// Passed by ref so the handler may swap in another config object.
				save(ref _TargetConfig);
			}
			CloseEvent(sender, e);
		}

		/// <summary>
		/// Hides the "ToolMechanismJointJog" tool window.
		/// </summary>
		/// <returns> return if the jog window was found and hidden </returns>
		private bool CloseJoggingWindow()
		{
			// Stops at the first window with that help id; VisibleLocked is cleared before Visible
			// is set to false.
			foreach (Window uiEnvWindow in UIEnvironment.Windows)
			{
				if ((uiEnvWindow is ToolWindow) && ((ToolWindow)(uiEnvWindow)).HelpId == "ToolMechanismJointJog")
				{
					((Window)(uiEnvWindow as ToolWindow)).VisibleLocked = false;
					((Window)(uiEnvWindow as ToolWindow)).Visible = false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Records the active task's joints so AfterHideToolWindow can put the robot back after
		/// jumps and jogging.
		/// </summary>
		void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
		{
			RsTask task = Station.ActiveStation.ActiveTask;
			_robotJoints = task.Mechanism.GetJointValues();
			if (EnableUI != null)
			{
				EnableUI(false);
			}
		}

		/// <summary>
		/// Joints are restored only while a station is active, then the host UI is re-enabled, the
		/// window is removed and the preview graphics are deleted.
		/// </summary>
		void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
		{
			if (Station.ActiveStation != null)
			{
				//restore the robot joints
				Station.ActiveStation.ActiveTask.Mechanism.SetJointValues(_robotJoints, false);
			}

			if (EnableUI != null)
			{
				EnableUI(true);
			}
			
			UIEnvironment.Windows.Remove(tw);
			GraphicDraw.Instance.DeletePrewviewAxisPoints();
			GraphicDraw.Instance.DeletePrewviewDotLine();
		}

		/// <summary>
		/// Clearing _selectedTrackJointSetting keeps the switch from writing the track control's
		/// values into the joint of the config being left. UpdateLinearTrack runs before UpdatePage
		/// so the combo already lists the new config's joints.
		/// </summary>
		private void btInherit_Click(object sender, EventArgs e)
		{
			_inherit = !_inherit;
			UpdateBtInheirtText(_inherit);
			_selectedTrackJointSetting = null;
			if (_inherit)
			{
				UpdateLinearTrack(_parentConfig);
				UpdatePage(_parentConfig);
			}
			else
			{
				UpdateLinearTrack(_TargetConfig);
				UpdatePage(_TargetConfig);
			}
			EnableControls(!_inherit);
		}

		/// <summary>
		/// Closes without SaveSetting or the save callback.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			CloseJoggingWindow();
			CloseEvent(sender, e);
		}

		#endregion

		#region External axes - positioner / track
		/// <summary>
		/// The joint setting currently loaded into the track control; values are written back into
		/// it before another joint is loaded and on save.
		/// </summary>
		TrackInterpolationSetting _selectedTrackJointSetting;
		private void ChangeTrackJoint()
		{
			// Needs a track mechanism and a selected combo entry; otherwise the track control is
			// left as it is.
			if (_stationSetting.Track != null && _trackJointCombo.SelectedIndex >= 0)
			{
				// Save the last setting
				if (_selectedTrackJointSetting != null)
				{
					_trackControl.Save(_selectedTrackJointSetting);
				}
				_selectedTrackJointSetting = _trackJointCombo.SelectedItem as TrackInterpolationSetting;
				double minOffset, maxOffset;
				GetTrackLimits(_trackJointCombo.SelectedIndex, out minOffset, out maxOffset);
				// Limits are scaled by 1000 into the control's units, so 2.5 becomes 2500.
				_trackControl.TrackMinimum = minOffset * 1000.0;
				_trackControl.TrackMaximum = maxOffset * 1000.0;
				_trackControl.SetControl(_selectedTrackJointSetting);
				_trackControl.Invalidate();
			}
		}

		private void _trackJointCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			ChangeTrackJoint();
		}
		#endregion
		#region Get robot configuration
		/// <summary>
		/// Filled in BeforeShowToolWindow and restored in AfterHideToolWindow.
		/// </summary>
		double[] _robotJoints;// used for restoring the robot joint postions after changing robot configuration.
		public double[] RobotJoints = new double[6];
		/// <summary>
		/// The path targets shared with GraphicDraw; the previews read the first and last entries
		/// and stop when the list is empty.
		/// </summary>
		private readonly List<TargetInfo> _targets;

		/// <summary>
		/// Derives the configuration of the robot's current joints with Kin. A J2, J3 or J5
		/// singularity shows its message and stops; any other return value is treated as success,
		/// and the three config values are copied to the page.
		/// </summary>
		private void m_BtnGetConfiguration_Click(object sender, EventArgs e)
		{
			_robotConfigurationControl.ResetAllBackColor();
			double[] joint = _stationSetting.Robot.GetJointValues();
			int[] reConfig = new int[3];
			Kin kin = new Kin();
			kin.DefineRobotDH(_stationSetting.Robot);
			ConfigErrorType retunConfigErrorType = (ConfigErrorType)(kin.GetConfigFromJointValue(joint, out reConfig));
			string errorString = string.Empty;
			switch (retunConfigErrorType)
			{
				case ConfigErrorType.SINGULARITY_J2:
					errorString = Resources.SINGULARITY_J2;
					break;
				case ConfigErrorType.SINGULARITY_J3:
					errorString = Resources.SINGULARITY_J3;
					break;
				case ConfigErrorType.SINGULARITY_J5:
					errorString = Resources.SINGULARITY_J5;
					break;
			}

			if (!string.IsNullOrEmpty(errorString))
			{
				_robotConfigurationControl.ShowErrorInErrorMessage(errorString);
				return;
			}
			else
			{
				_robotConfigurationControl.ShowErrorInErrorMessage(string.Empty);
				RobotConfig robotConfiguration = new RobotConfig();
				for (int i = 0; i < 3; i++)
				{
					robotConfiguration.config[i] = reConfig[i];
				}
				_robotConfigurationControl.CheckRobotConfig(robotConfiguration, false);
				return;
			}
		}

		private void InitJogWindow()
		{
			// The mechanism must be selected before the jog command runs, since the command acts
			// on the current selection.
			SelectedObjects.Clear();
			SelectedObjects.Add(Station.ActiveStation.ActiveTask.Mechanism);
			CommandBarButton.FromID("ToolMechanismJointJog").Execute();

		}
		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private Button m_BtnOK;
		private Panel panel1;
		private Button btInherit;
		private Button btnCancel;
		private TabPage _tabAxis;
		private UCTargetConfigToolAxis _toolAxisControl;
		private TabPage _tabRobotConfig;
		private UCTargetConfigRobot _robotConfigurationControl;
		private TabControl m_tab;
		private TabPage _tabExAxis;
		private UCTargetConfigLinearTrack _trackControl;
		private UCTargetConfigRotaryTable _rotaryTableControl;
		private ComboBox _trackJointCombo;
		private Button m_BtnGetConfiguration;
		private Button btnPreview;

		/// <summary>
		/// Disposes the designer's component container when one was created, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout and event wiring; BuildControls later replaces these texts, and
		/// LayoutPage moves the combo and track control and resizes m_tab at run time.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_BtnOK = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnPreview = new System.Windows.Forms.Button();
			this.m_BtnGetConfiguration = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btInherit = new System.Windows.Forms.Button();
			this._tabAxis = new System.Windows.Forms.TabPage();
			this._toolAxisControl = new UCTargetConfigToolAxis();
			this._tabRobotConfig = new System.Windows.Forms.TabPage();
			this._robotConfigurationControl = new UCTargetConfigRobot();
			this.m_tab = new System.Windows.Forms.TabControl();
			this._tabExAxis = new System.Windows.Forms.TabPage();
			this._trackJointCombo = new System.Windows.Forms.ComboBox();
			this._rotaryTableControl = new UCTargetConfigRotaryTable();
			this._trackControl = new UCTargetConfigLinearTrack();
			this.panel1.SuspendLayout();
			this._tabAxis.SuspendLayout();
			this._tabRobotConfig.SuspendLayout();
			this.m_tab.SuspendLayout();
			this._tabExAxis.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_BtnOK
			// 
			this.m_BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_BtnOK.Location = new System.Drawing.Point(259, 7);
			this.m_BtnOK.Margin = new System.Windows.Forms.Padding(2);
			this.m_BtnOK.Name = "m_BtnOK";
			this.m_BtnOK.Size = new System.Drawing.Size(75, 28);
			this.m_BtnOK.TabIndex = 3;
			this.m_BtnOK.Text = "OK";
			this.m_BtnOK.UseVisualStyleBackColor = true;
			this.m_BtnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnPreview);
			this.panel1.Controls.Add(this.m_BtnGetConfiguration);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btInherit);
			this.panel1.Controls.Add(this.m_BtnOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 481);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(416, 66);
			this.panel1.TabIndex = 5;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(2, 7);
			this.btnPreview.Margin = new System.Windows.Forms.Padding(2);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(81, 28);
			this.btnPreview.TabIndex = 7;
			this.btnPreview.Text = "Preview";
			this.btnPreview.UseVisualStyleBackColor = true;
			this.btnPreview.Click += new System.EventHandler(this.m_BtnPreview_Click);
			// 
			// m_BtnGetConfiguration
			// 
			this.m_BtnGetConfiguration.Location = new System.Drawing.Point(87, 7);
			this.m_BtnGetConfiguration.Margin = new System.Windows.Forms.Padding(2);
			this.m_BtnGetConfiguration.Name = "m_BtnGetConfiguration";
			this.m_BtnGetConfiguration.Size = new System.Drawing.Size(97, 28);
			this.m_BtnGetConfiguration.TabIndex = 6;
			this.m_BtnGetConfiguration.Text = "Get Configuration";
			this.m_BtnGetConfiguration.UseVisualStyleBackColor = true;
			this.m_BtnGetConfiguration.Click += new System.EventHandler(this.m_BtnGetConfiguration_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(338, 7);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btInherit
			// 
			this.btInherit.Location = new System.Drawing.Point(2, 38);
			this.btInherit.Margin = new System.Windows.Forms.Padding(2);
			this.btInherit.Name = "btInherit";
			this.btInherit.Size = new System.Drawing.Size(128, 28);
			this.btInherit.TabIndex = 4;
			this.btInherit.Text = "Inherit Parent Settings";
			this.btInherit.UseVisualStyleBackColor = true;
			this.btInherit.Click += new System.EventHandler(this.btInherit_Click);
			// 
			// _tabAxis
			// 
			this._tabAxis.Controls.Add(this._toolAxisControl);
			this._tabAxis.Location = new System.Drawing.Point(4, 22);
			this._tabAxis.Margin = new System.Windows.Forms.Padding(2);
			this._tabAxis.Name = "_tabAxis";
			this._tabAxis.Padding = new System.Windows.Forms.Padding(2);
			this._tabAxis.Size = new System.Drawing.Size(419, 447);
			this._tabAxis.TabIndex = 1;
			this._tabAxis.Text = "Axis Settings";
			this._tabAxis.UseVisualStyleBackColor = true;
			// 
			// _toolAxisControl
			// 
			this._toolAxisControl.Location = new System.Drawing.Point(2, -3);
			this._toolAxisControl.Margin = new System.Windows.Forms.Padding(2);
			this._toolAxisControl.Name = "_toolAxisControl";
			this._toolAxisControl.Size = new System.Drawing.Size(466, 323);
			this._toolAxisControl.TabIndex = 0;
			this._toolAxisControl.UCTargetConfig = null;
			// 
			// _tabRobotConfig
			// 
			this._tabRobotConfig.Controls.Add(this._robotConfigurationControl);
			this._tabRobotConfig.Location = new System.Drawing.Point(4, 22);
			this._tabRobotConfig.Margin = new System.Windows.Forms.Padding(2);
			this._tabRobotConfig.Name = "_tabRobotConfig";
			this._tabRobotConfig.Padding = new System.Windows.Forms.Padding(2);
			this._tabRobotConfig.Size = new System.Drawing.Size(419, 447);
			this._tabRobotConfig.TabIndex = 0;
			this._tabRobotConfig.Text = "Robot Configuration";
			this._tabRobotConfig.UseVisualStyleBackColor = true;
			// 
			// _robotConfigurationControl
			// 
			this._robotConfigurationControl.AutoSize = true;
			this._robotConfigurationControl.Location = new System.Drawing.Point(-20, 2);
			this._robotConfigurationControl.Margin = new System.Windows.Forms.Padding(2);
			this._robotConfigurationControl.Name = "_robotConfigurationControl";
			this._robotConfigurationControl.Size = new System.Drawing.Size(485, 363);
			this._robotConfigurationControl.TabIndex = 0;
			// 
			// m_tab
			// 
			this.m_tab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_tab.Controls.Add(this._tabRobotConfig);
			this.m_tab.Controls.Add(this._tabExAxis);
			this.m_tab.Controls.Add(this._tabAxis);
			this.m_tab.Location = new System.Drawing.Point(2, 2);
			this.m_tab.Margin = new System.Windows.Forms.Padding(2);
			this.m_tab.Name = "m_tab";
			this.m_tab.SelectedIndex = 0;
			this.m_tab.Size = new System.Drawing.Size(427, 473);
			this.m_tab.TabIndex = 1;
			// 
			// _tabExAxis
			// 
			this._tabExAxis.Controls.Add(this._trackJointCombo);
			this._tabExAxis.Controls.Add(this._rotaryTableControl);
			this._tabExAxis.Controls.Add(this._trackControl);
			this._tabExAxis.Location = new System.Drawing.Point(4, 22);
			this._tabExAxis.Name = "_tabExAxis";
			this._tabExAxis.Padding = new System.Windows.Forms.Padding(3);
			this._tabExAxis.Size = new System.Drawing.Size(419, 447);
			this._tabExAxis.TabIndex = 2;
			this._tabExAxis.Text = "External Axis";
			this._tabExAxis.UseVisualStyleBackColor = true;
			// 
			// _trackJointCombo
			// 
			this._trackJointCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._trackJointCombo.FormattingEnabled = true;
			this._trackJointCombo.Location = new System.Drawing.Point(6, 193);
			this._trackJointCombo.Name = "_trackJointCombo";
			this._trackJointCombo.Size = new System.Drawing.Size(255, 21);
			this._trackJointCombo.TabIndex = 4;
			this._trackJointCombo.SelectedIndexChanged += new System.EventHandler(this._trackJointCombo_SelectedIndexChanged);
			// 
			// _rotaryTableControl
			// 
			this._rotaryTableControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._rotaryTableControl.Location = new System.Drawing.Point(3, -2);
			this._rotaryTableControl.Margin = new System.Windows.Forms.Padding(2);
			this._rotaryTableControl.Name = "_rotaryTableControl";
			this._rotaryTableControl.Size = new System.Drawing.Size(412, 181);
			this._rotaryTableControl.StationSetting = null;
			this._rotaryTableControl.TabIndex = 3;
			// 
			// _trackControl
			// 
			this._trackControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._trackControl.Location = new System.Drawing.Point(3, 219);
			this._trackControl.Margin = new System.Windows.Forms.Padding(2);
			this._trackControl.Name = "_trackControl";
			this._trackControl.OnUpdate = null;
			this._trackControl.Size = new System.Drawing.Size(412, 230);
			this._trackControl.TabIndex = 2;
			// 
			// UCTargetConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_tab);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "UCTargetConfig";
			this.Size = new System.Drawing.Size(416, 547);
			this.panel1.ResumeLayout(false);
			this._tabAxis.ResumeLayout(false);
			this._tabRobotConfig.ResumeLayout(false);
			this._tabRobotConfig.PerformLayout();
			this.m_tab.ResumeLayout(false);
			this._tabExAxis.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
