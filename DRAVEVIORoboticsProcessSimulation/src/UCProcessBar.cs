/*
 * A WinForms user control that serves as the simulation tool window. It holds a command bar for
 * choosing the mode, starting, pausing, stopping, recalculating and closing, plus a trackbar and
 * target bar for stepping through simulated points. SetSimulate must run before most handlers,
 * because they dereference Simulate, and it routes the simulation's OnUpdate and OnStop callbacks
 * back into this control. The trackbar value is a totalIndex into Simulate.Data.ShowPoints: a move
 * made by the user is mapped to the matching OpPoint in InPoints and the quick simulator jumps
 * there, while moves made by the simulator set _passive so the jump is skipped. Owners subscribe
 * to events to perform recalculation, follow trackbar positions, track run and pause, and react to
 * the preview toggle.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Simulation.Properties;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class UCProcessBar : UserControl, IToolWindowCtrl
    {

	    #region private variables
        /// <summary>
        /// These ids are the switch keys in cmd_ExecuteCommand and also the button captions,
        /// because CreateCommandBarButton sets Caption to the id, so renaming one changes both the
        /// dispatch and the visible text.
        /// </summary>
        private const string kSimStartId = "Start";
        private const string kSimStopId = "Stop";
        private const string kSimRecalId = "Recalculate";
        private const string kSimHelpId = "Simulation Parameters";
        private const string kSimCloseId = "Close Simulation";
        private const string kSimTcpTraceId = "Enable TCP trace";
        private const string kSimPreviewId = "Show preview";
        private const string kSimCollisionStopId = "Stop when collision";
        /// <summary>
        /// Initial toolbar height used in InitToolStrip before the toolbar is docked to the top.
        /// </summary>
        private const int kActionBarHeight = 24;
        /// <summary>
        /// Invoked by OnSimulationClose after the simulation has been stopped.
        /// </summary>
        public Action OnClose = null;
        private EventHandler _recalculate;
        private Action<int, int> _trackBarUpdated;
        private Action<bool> _simRunOrPause;
        private Action<bool> _previewCheckChanged;
        /// <summary>
        /// Invoked by OnSimulationStop after RunState has been reset to false.
        /// </summary>
        public Action SimulationStopped = null;
        private ToolBarControl _toolStrip = null;
        private CommandBarComboBox _speedCombo = null;
        private CommandBarButton _startButton = null;
        private CommandBarComboBox _simModeCombo = null;
        private CommandBarButton _tcpTraceButton = null;
        private CommandBarButton _previewButton = null;
        private CommandBarButton _collisionStopButton = null;
        /// <summary>
        /// _pointcount sets the trackbar range in InitProcessBar (Maximum = _pointcount - 1).
        /// </summary>
        private int _pointcount;
        private int _pathcount;
        private string _addinid = null;
        private Simulation _simulate = null;
        private bool _runstate;
        /// <summary>
        /// True while this control moves the trackbar itself, so m_trackbarProcess_ValueChanged
        /// does not send the move back to the simulator as a jump.
        /// </summary>
        private bool _passive = false;

        private System.ComponentModel.IContainer components;
        private TrackBar m_trackbarProcess;
        private Label m_labPointindex;
        private UCTargetBar _targetBar;
        private Panel _quickSimPanel;
        private Label label1;
        private Label _zoneLabel;
        private Label m_lblTip;
        private GroupBox _vcSimGroup;
        private Panel _vcSimPanel;
        private PictureBox pictureBox1;
        #endregion

        #region public properties
        /// <summary>
        /// Each event stores its handlers in an explicit backing field so the control can
        /// null-check and invoke them directly.
        /// </summary>
        public event EventHandler Recalculate { add { _recalculate = (EventHandler)Delegate.Combine(_recalculate, value); } remove { _recalculate = (EventHandler)Delegate.Remove(_recalculate, value); } }
        public event Action<int, int> TrackBarUpdated { add { _trackBarUpdated = (Action<int, int>)Delegate.Combine(_trackBarUpdated, value); } remove { _trackBarUpdated = (Action<int, int>)Delegate.Remove(_trackBarUpdated, value); } }
        public event Action<bool> SimRunOrPause { add { _simRunOrPause = (Action<bool>)Delegate.Combine(_simRunOrPause, value); } remove { _simRunOrPause = (Action<bool>)Delegate.Remove(_simRunOrPause, value); } }
        public event Action<bool> PreviewCheckChanged { add { _previewCheckChanged = (Action<bool>)Delegate.Combine(_previewCheckChanged, value); } remove { _previewCheckChanged = (Action<bool>)Delegate.Remove(_previewCheckChanged, value); } }
        public string AddinID
        {
            get { return _addinid; }
            set { _addinid = value; }
        }

        public Simulation Simulate
        {
            get { return _simulate; }
        }

        /// <summary>
        /// The setter notifies _simRunOrPause first, then disables the trackbar while running and
        /// swaps the start icon between pause and start; assigning the same value again still
        /// raises the notification.
        /// </summary>
        public bool RunState
        {
            set
            {
                _runstate = value;
                if (_simRunOrPause != null)
                {
                    _simRunOrPause(_runstate);
                }
                if (_runstate)
                {
                    m_trackbarProcess.Enabled = false;
                    _startButton.Image = Resources.Rbn16_Pause;
                }
                else
                {
                    m_trackbarProcess.Enabled = true;
                    _startButton.Image = Resources.Rbn16_Start;
                }
            }
            get { return _runstate; }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Builds the designer layout, localizes the texts, then builds the toolbar; the VC panel
        /// is hidden so the quick panel matches the mode combo's default index 0.
        /// </summary>
        public UCProcessBar(int index)
        {
            InitializeComponent();
            _vcSimGroup.Text = DRAVEVIO.Robotics.Process.App.Resources.SimulationParameters;
            m_lblTip.Text = DRAVEVIO.Robotics.Process.App.Resources.SimulationParametersTip;
            InitToolStrip();
            _vcSimPanel.Visible = false;
            m_trackbarProcess.MouseDown += ProcessBar_MouseDown;
        }

        /// <summary>
        /// Holds the mode-specific tail of the command bar, so the mode handler can remove exactly
        /// these controls before adding the other list.
        /// </summary>
        private System.Collections.Generic.List<CommandBarControl> _commandBarControls = new System.Collections.Generic.List<CommandBarControl>(); 

        /// <summary>
        /// The shared preview and collision buttons and the speed combo are reused, while fresh
        /// Recalculate and Close buttons are created on every call; each header follows the control
        /// it labels.
        /// </summary>
        private System.Collections.Generic.List<CommandBarControl> CreateCommandBarControlsForQuickSimulation()
        {
            return new System.Collections.Generic.List<CommandBarControl>
                   {
                       _previewButton,
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.ShowPreview),
                       new CommandBarSeparator(),
                       _collisionStopButton,
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.StopWhenCollision),
                       new CommandBarSeparator(),
                       _speedCombo,
                       new CommandBarSeparator(),
                       CreateCommandBarButton(kSimRecalId, DRAVEVIO.Robotics.Process.App.Resources.Recalculate, Resources.Rbn16_Recal),
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.Recalculate),
                       CreateCommandBarButton(kSimCloseId, DRAVEVIO.Robotics.Process.App.Resources.CloseSimulation, Resources.Rbn16_Close),
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.Close),
                   };
        }

        /// <summary>
        /// Same shape as the quick list, except TCP trace replaces collision stop and there is no
        /// speed combo.
        /// </summary>
        private System.Collections.Generic.List<CommandBarControl> CreateCommandBarControlsForVCSimulation()
        {
            return new System.Collections.Generic.List<CommandBarControl>
                   {
                       _previewButton,
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.ShowPreview),
                       new CommandBarSeparator(),
                       _tcpTraceButton,
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.EnableTCPTrace),
                       new CommandBarSeparator(),
                       CreateCommandBarButton(kSimRecalId, DRAVEVIO.Robotics.Process.App.Resources.Recalculate, Resources.Rbn16_Recal),
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.Recalculate),
                       CreateCommandBarButton(kSimCloseId, DRAVEVIO.Robotics.Process.App.Resources.CloseSimulation, Resources.Rbn16_Close),
                       new CommandBarHeader(DRAVEVIO.Robotics.Process.App.Resources.Close),
                   };
        }

        /// <summary>
        /// The shared buttons are created first because both tail lists reference them; the fixed
        /// head is mode combo, start, stop and a separator, followed by the quick-simulation tail,
        /// since the mode combo starts at index 0.
        /// </summary>
        private void InitToolStrip()
        {
            _toolStrip = new ToolBarControl();
            var bar = _toolStrip.CommandBar;

            // Create all CommandBarButtons that can be reused between controls
            _previewButton = CreateCommandBarButton(kSimPreviewId, DRAVEVIO.Robotics.Process.App.Resources.ShowPreview, Resources.Rbn16_Preview);
            _tcpTraceButton = CreateCommandBarButton(kSimTcpTraceId, DRAVEVIO.Robotics.Process.App.Resources.EnableTCPTrace, Resources.Rbn16_TCPTrace);
            _collisionStopButton = CreateCommandBarButton(kSimCollisionStopId, DRAVEVIO.Robotics.Process.App.Resources.StopWhenCollision, Resources.Rbn16_Collision);
            _speedCombo = new CommandBarComboBox(DRAVEVIO.Robotics.Process.App.Resources.Speed);
            _speedCombo.Width = 75;
            _speedCombo.Items.Add(new CommandBarComboBoxItem(DRAVEVIO.Robotics.Process.App.Resources.SpeedSlowest));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(DRAVEVIO.Robotics.Process.App.Resources.SpeedSlow));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(DRAVEVIO.Robotics.Process.App.Resources.SpeedNormal));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(DRAVEVIO.Robotics.Process.App.Resources.SpeedFast));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(DRAVEVIO.Robotics.Process.App.Resources.SpeedFastest));
            // The middle of the five speeds is selected before SelectionChanged is subscribed, so
            // the handler does not run here while Simulate is still null.
            _speedCombo.SelectedIndex = 2;
            _speedCombo.Caption = DRAVEVIO.Robotics.Process.App.Resources.Speed;
            _speedCombo.HelpText = DRAVEVIO.Robotics.Process.App.Resources.QuickSimulationSpeed;
            _speedCombo.SelectionChanged += _speedCombo_SelectionChanged;

            _simModeCombo = new CommandBarComboBox(DRAVEVIO.Robotics.Process.App.Resources.SimulationMode);
            _simModeCombo.Width = 100;
            _simModeCombo.Items.Add(new CommandBarComboBoxItem(DRAVEVIO.Robotics.Process.App.Resources.QuickSimulation));
            _simModeCombo.Items.Add(new CommandBarComboBoxItem(DRAVEVIO.Robotics.Process.App.Resources.VCSimulation));
            // As with the speed combo, the index is set before the handler is attached, so no mode
            // switch runs during construction.
            _simModeCombo.SelectedIndex = 0;
            _simModeCombo.HelpText = DRAVEVIO.Robotics.Process.App.Resources.SimulationMode;
            _simModeCombo.SelectionChanged += _simModeCombo_SelectionChanged;
            bar.Controls.Add(_simModeCombo);

            _startButton = CreateCommandBarButton(kSimStartId, DRAVEVIO.Robotics.Process.App.Resources.StartSimulation, Resources.Rbn16_Start);
            bar.Controls.Add(_startButton);
            bar.Controls.Add(CreateCommandBarButton(kSimStopId, DRAVEVIO.Robotics.Process.App.Resources.StopSimulation, Resources.Rbn16_Stop));
            bar.Controls.Add(new CommandBarSeparator());

            // The following control lists are dependant on each other
            // when control list is changed they should be recreated
            _commandBarControls = CreateCommandBarControlsForQuickSimulation();
            bar.Controls.AddRange(_commandBarControls);

            Controls.Add(_toolStrip);
            _toolStrip.Location = new System.Drawing.Point(0, 0);
            // Uses the control's current Width; docking to the top then stretches the toolbar with
            // the control.
            _toolStrip.Size = new System.Drawing.Size(Width, kActionBarHeight);
            _toolStrip.Dock = DockStyle.Top;
        }

        /// <summary>
        /// Sets the simulator mode from the combo (index 0 means quick), removes the current tail
        /// and appends the other mode's list, and swaps which panel is visible; the Recalculate and
        /// Close buttons are rebuilt on every switch.
        /// </summary>
        private void _simModeCombo_SelectionChanged(object sender, EventArgs e)
        {
            Simulate.IsQuickSimulatorOn = _simModeCombo.SelectedIndex == 0;
            foreach(var commandBarControl in this._commandBarControls)
            {
                _toolStrip.CommandBar.Controls.Remove(commandBarControl);
            }

            if (Simulate.IsQuickSimulatorOn)
            {
                _quickSimPanel.Visible = true;
                _vcSimPanel.Visible = false;
                this._commandBarControls = CreateCommandBarControlsForQuickSimulation();
            }
            else
            {
                _quickSimPanel.Visible = false;
                _vcSimPanel.Visible = true;
                this._commandBarControls = CreateCommandBarControlsForVCSimulation();
            }

            _toolStrip.CommandBar.Controls.AddRange(_commandBarControls);
        }

        private void _speedCombo_SelectionChanged(object sender, EventArgs e)
        {
            // The combo index (0 to 4) is passed straight through as RunSpeed, and SetSimulate
            // reads RunSpeed back as the index, so both must stay within the five entries.
            this.Simulate.QuickSimulator.RunSpeed = _speedCombo.SelectedIndex;
        }

        /// <summary>
        /// Each button is wired to cmd_ExecuteCommand, which dispatches on the id passed here.
        /// </summary>
        private CommandBarButton CreateCommandBarButton(string id, string helpText, System.Drawing.Image image)
        {
            var cmd = new CommandBarButton(id);
            cmd.HelpText = helpText;
            cmd.Caption = id;
            cmd.Image = image;
            cmd.DefaultEnabled = true;
            cmd.ExecuteCommand += cmd_ExecuteCommand;
            return cmd;
        }

        /// <summary>
        /// Routes each button by id. Toggle buttons flip DefaultChecked from their current
        /// IsChecked state. Any exception is logged with its message only and is not rethrown.
        /// </summary>
        private void cmd_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            try
            {
                // Bind controls to functions
                switch (e.Id)
                {
                    case kSimStartId:
                        m_btnRun_Click(null, null);
                        break;
                    case kSimStopId:
                        m_btnStop_Click(null, null);
                        break;
                    case kSimRecalId:
                        recalButton_Click(null, null);
                        break;
                    case kSimTcpTraceId:
                        // The new checked state is read back immediately and copied to the
                        // simulator's TCP trace flag.
                        _tcpTraceButton.DefaultChecked = !_tcpTraceButton.IsChecked;
                        this.Simulate.QuickSimulator.Trace = _tcpTraceButton.IsChecked;
                        break;
                    case kSimPreviewId:
                        _previewButton.DefaultChecked = !_previewButton.IsChecked;
                        if (_previewCheckChanged != null)
                        {
                            _previewCheckChanged(_previewButton.IsChecked);
                        }
                        break;
                    case kSimCollisionStopId:
                        // Only the button state changes here; m_btnRun_Click copies it to
                        // QuickSimulator.CollisionStop when a run starts.
                        _collisionStopButton.DefaultChecked = !_collisionStopButton.IsChecked;
                        break;
                    case kSimCloseId:
                        OnSimulationClose();
                        // The tool window is looked up by its string id and removed after the
                        // simulation is stopped.
                        UIEnvironment.Windows.Remove(ToolWindowManager.SearchToolWindow("SimulationWindowStringId"));
                        break;
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.Robotics.Process.App.RALogger.Error("Simulation Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Maps the click position proportionally onto the value range and truncates: with X = 395,
        /// width 790 and Maximum 15, the result is 7.5, which becomes 7. Setting Value raises
        /// ValueChanged, which performs the jump.
        /// </summary>
        private void ProcessBar_MouseDown(object sender, MouseEventArgs e)
        {
            double doublevalue = (double)e.X / (double)m_trackbarProcess.Size.Width * (double)m_trackbarProcess.Maximum;
            int intvalue = (int)doublevalue;
            m_trackbarProcess.Value = intvalue;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Stores the simulation, routes its update and stop callbacks here, and syncs the toggles,
        /// mode and speed from it; preview always starts checked.
        /// </summary>
        public void SetSimulate(Simulation sim)
        {
            _simulate = sim;
            Simulate.OnUpdate = OnSimulationUpdate;
            Simulate.OnStop = OnSimulationStop;
            _tcpTraceButton.DefaultChecked = Simulate.QuickSimulator.Trace;
            _collisionStopButton.DefaultChecked = Simulate.QuickSimulator.CollisionStop;
            _previewButton.DefaultChecked = true;
            // Simulate is set by this point, so the combo handlers can dereference it if these
            // assignments raise SelectionChanged.
            _simModeCombo.SelectedIndex = Simulate.IsQuickSimulatorOn ? 0 : 1;
            _speedCombo.SelectedIndex = _simulate.QuickSimulator.RunSpeed;
            if (Simulate.Data.CurrentIndex >= 0)
            {
                int value = Simulate.Data.CurrentIndex;
                int count = Simulate.Data.InPoints.Count;
            }
        }

        /// <summary>
        /// Moves the trackbar to the current InPoint's totalIndex, maps that show point back to its
        /// OpPoint and jumps once; _passive stops ValueChanged from jumping a second time. The bar
        /// always ends in the paused state.
        /// </summary>
        public void RefreshUI()
        {
            //let the sim control the bar, and bar don't control the sim
            _passive = true;
            m_trackbarProcess.Value = Simulate.Data.InPoints[Simulate.Data.CurrentIndex].EditPoint.totalIndex;
            EditPoint p = Simulate.Data.ShowPoints[m_trackbarProcess.Value];
            Simulate.Data.CurrentIndex = Simulate.Data.InPoints.IndexOf(p.OpPoint);
            Simulate.QuickSimulator.JumpTo(p.OpPoint);
            _passive = false;
            RunState = false;
        }

        /// <summary>
        /// Sets the trackbar range from pointcount and hands ShowPoints to the target bar.
        /// </summary>
        public void SetControl(int pointcount, int pathcount)
        {
            _pointcount = pointcount;
            _pathcount = pathcount;
            InitProcessBar();

            _targetBar.Init(Simulate.Data.ShowPoints);
        }

        public void UpdatePoint(EditPoint point)
        {
            _targetBar.DrawLine(point.totalIndex);
            _targetBar.NotifyRedraw();
        }

        /// <summary>
        /// Simulator callback: the trackbar is moved passively, then every index from
        /// from.totalIndex to to.totalIndex inclusive is drawn before a single redraw; for example,
        /// 3 to 6 draws 3, 4, 5 and 6.
        /// </summary>
        public void OnSimulationUpdate(EditPoint from, EditPoint to)
        {
            _passive = true;
            m_trackbarProcess.Value = to.totalIndex;
            _passive = false;
            for (int i = from.totalIndex; i <= to.totalIndex; i++)
            {
                _targetBar.DrawLine(i);
            }
            _targetBar.NotifyRedraw();
        }

        public void ForceUpdate(EditPoint point)
        {
            _targetBar.DrawLine(point.totalIndex);
            _targetBar.NotifyRedraw();
        }

        /// <summary>
        /// Simulator stop callback: it returns the UI to the paused state and then notifies
        /// SimulationStopped.
        /// </summary>
        public void OnSimulationStop()
        {
            RunState = false;
            if (SimulationStopped != null)
            {
                SimulationStopped();
            }
        }

        private void OnSimulationClose()
        {
            Simulate.Stop();
            if(OnClose != null)
            {
                OnClose();
            }
        }

        /// <summary>
        /// Hiding the tool window is handled like Close: the simulation stops and the window is
        /// removed.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            OnSimulationClose();
            UIEnvironment.Windows.Remove(tw);
        }

        /// <summary>
        /// Announces the current preview state each time the window is shown, so subscribers match
        /// the button.
        /// </summary>
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            if (_previewCheckChanged != null)
            {
                _previewCheckChanged(_previewButton.IsChecked);
            }
        }

        /// <summary>
        /// A Maximum of count - 1 gives values from 0 to count - 1; the label is 1-based, so Value
        /// 0 with 16 points reads "1/16".
        /// </summary>
        private void InitProcessBar()
        {
            m_trackbarProcess.Maximum = _pointcount - 1;
            m_labPointindex.Text = (m_trackbarProcess.Value + 1).ToString() + "/" + (m_trackbarProcess.Maximum + 1).ToString();
        }

        /// <summary>
        /// Not passive, so the resulting ValueChanged also jumps the simulator.
        /// </summary>
        public void setProcessBar(EditPoint point)
        {
            m_trackbarProcess.Value = point.totalIndex;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// When not running, applies collision stop and mode, asks about recalculation if it is
        /// needed (recalculating only on Yes with a subscriber present), and starts either way.
        /// When running, pauses and reports the path and instruction of the current point.
        /// </summary>
        private void m_btnRun_Click(object sender, EventArgs e)
        {
            if (!RunState)
            {
                this.Simulate.QuickSimulator.CollisionStop = _collisionStopButton.IsChecked;
                Simulate.IsQuickSimulatorOn = _simModeCombo.SelectedIndex == 0;
                if (Simulate.NeedRecalculation)
                {
                    var result = MessageBox.Show("The robot path is out of date and needs to be recalculated, do you want to recalculate robot path first?", "Simulation", MessageBoxButtons.YesNo,
                                                 MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.Yes && _recalculate != null)
                    {
                        _recalculate(this, EventArgs.Empty);
                    }
                }
                // RunState is set before Start so the trackbar is disabled and subscribers are
                // told before the simulation runs.
                RunState = true;
                Simulate.Start();
            }
            else
            {
                Simulate.Pause();
                //update program editor
                int value = m_trackbarProcess.Value;
                // Guards against a trackbar value beyond the available show points.
                if (value < Simulate.Data.ShowPoints.Count)
                {
                    EditPoint p = Simulate.Data.ShowPoints[value];
                    _trackBarUpdated(p.pathindex, p.instructionindex);
                }
            }
        }

        private void m_btnStop_Click(object sender, EventArgs e)
        {
            Simulate.Stop();
        }

        /// <summary>
        /// Ignores values past the end of ShowPoints. When not passive, maps the show point to its
        /// InPoints index and jumps. The label is always updated, but the position is reported only
        /// while paused.
        /// </summary>
        private void m_trackbarProcess_ValueChanged(object sender, EventArgs e)
        {
            int value = m_trackbarProcess.Value;
            if (value > Simulate.Data.ShowPoints.Count - 1)
            {
                return;
            }
            EditPoint p = Simulate.Data.ShowPoints[value];
            if (!_passive) { Simulate.Data.CurrentIndex = Simulate.Data.InPoints.IndexOf(p.OpPoint);  Simulate.QuickSimulator.JumpTo(p.OpPoint); }
            m_labPointindex.Text = (value + 1).ToString() + "/" + (m_trackbarProcess.Maximum + 1).ToString();
            if (!RunState)
            {
                _trackBarUpdated(p.pathindex, p.instructionindex);
            }
        }

        /// <summary>
        /// Ignored while running or when nobody handles Recalculate; afterwards the range is
        /// reapplied and the UI is resynced, because the point count may have changed.
        /// </summary>
        private void recalButton_Click(object sender, EventArgs e)
        {
            if (RunState || _recalculate == null)
            {
                return;
            }
            _recalculate(sender, EventArgs.Empty);
            InitProcessBar();
            RefreshUI();
        }
        
        /// <summary>
        /// targetIndex indexes ShowPoints; the trackbar moves non-passively to that point's
        /// totalIndex, so the simulator jumps there.
        /// </summary>
        public void PathEditSelectHandler(int targetIndex)
        {
            m_trackbarProcess.Value = Simulate.Data.ShowPoints[targetIndex].totalIndex;
        }
        
        /// <summary>
        /// Shows zoneName in the VC panel's zone label.
        /// </summary>
        public void UpdateVCSimParam(string speedName, string speedData, string zoneName, string zoneData)
        {
            _zoneLabel.Text = zoneName;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: both panels sit at nearly the same spot, and visibility decides which
        /// one shows. The trackbar Maximum of 15 is replaced by InitProcessBar.
        /// </summary>
        private void InitializeComponent()
        {
            m_labPointindex = new Label();
            m_trackbarProcess = new TrackBar();
            _quickSimPanel = new Panel();
            _targetBar = new UCTargetBar();
            _vcSimPanel = new Panel();
            pictureBox1 = new PictureBox();
            m_lblTip = new Label();
            _vcSimGroup = new GroupBox();
            label1 = new Label();
            _zoneLabel = new Label();
            ((System.ComponentModel.ISupportInitialize)m_trackbarProcess).BeginInit();
            _quickSimPanel.SuspendLayout();
            _vcSimPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            _vcSimGroup.SuspendLayout();
            SuspendLayout();
            // 
            // m_labPointindex
            // 
            m_labPointindex.AutoSize = true;
            m_labPointindex.Location = new System.Drawing.Point(12, 11);
            m_labPointindex.Margin = new Padding(2, 0, 2, 0);
            m_labPointindex.Name = "m_labPointindex";
            m_labPointindex.Size = new System.Drawing.Size(35, 13);
            m_labPointindex.TabIndex = 8;
            m_labPointindex.Text = "label1";
            // 
            // m_trackbarProcess
            // 
            m_trackbarProcess.Location = new System.Drawing.Point(86, 4);
            m_trackbarProcess.Margin = new Padding(2);
            m_trackbarProcess.Maximum = 15;
            m_trackbarProcess.Name = "m_trackbarProcess";
            m_trackbarProcess.Size = new System.Drawing.Size(790, 45);
            m_trackbarProcess.TabIndex = 1;
            m_trackbarProcess.ValueChanged += m_trackbarProcess_ValueChanged;
            // 
            // _quickSimPanel
            // 
            _quickSimPanel.Controls.Add(m_trackbarProcess);
            _quickSimPanel.Controls.Add(m_labPointindex);
            _quickSimPanel.Controls.Add(_targetBar);
            _quickSimPanel.Location = new System.Drawing.Point(5, 38);
            _quickSimPanel.Name = "_quickSimPanel";
            _quickSimPanel.Size = new System.Drawing.Size(884, 130);
            _quickSimPanel.TabIndex = 9;
            // 
            // _targetBar
            // 
            _targetBar.Location = new System.Drawing.Point(4, 39);
            _targetBar.Margin = new Padding(4);
            _targetBar.Name = "_targetBar";
            _targetBar.Points = null;
            _targetBar.Size = new System.Drawing.Size(860, 80);
            _targetBar.TabIndex = 8;
            // 
            // _vcSimPanel
            // 
            _vcSimPanel.Controls.Add(pictureBox1);
            _vcSimPanel.Controls.Add(m_lblTip);
            _vcSimPanel.Controls.Add(_vcSimGroup);
            _vcSimPanel.Location = new System.Drawing.Point(7, 35);
            _vcSimPanel.Name = "_vcSimPanel";
            _vcSimPanel.Size = new System.Drawing.Size(884, 130);
            _vcSimPanel.TabIndex = 9;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Resources.Rbn16_Info;
            pictureBox1.Location = new System.Drawing.Point(16, 83);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(16, 16);
            pictureBox1.TabIndex = 6;
            pictureBox1.TabStop = false;
            // 
            // m_lblTip
            // 
            m_lblTip.AutoSize = true;
            m_lblTip.BackColor = System.Drawing.Color.White;
            m_lblTip.Location = new System.Drawing.Point(37, 84);
            m_lblTip.Name = "m_lblTip";
            m_lblTip.Size = new System.Drawing.Size(225, 13);
            m_lblTip.TabIndex = 4;
            m_lblTip.Text = "These parameters can be set in Export Setting";
            // 
            // _vcSimGroup
            // 
            _vcSimGroup.Controls.Add(label1);
            _vcSimGroup.Controls.Add(_zoneLabel);
            _vcSimGroup.Location = new System.Drawing.Point(15, 11);
            _vcSimGroup.Name = "_vcSimGroup";
            _vcSimGroup.Size = new System.Drawing.Size(325, 63);
            _vcSimGroup.TabIndex = 5;
            _vcSimGroup.TabStop = false;
            _vcSimGroup.Text = "Simulation parameters";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(10, 26);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(35, 13);
            label1.TabIndex = 0;
            label1.Text = "Zone:";
            // 
            // _zoneLabel
            // 
            _zoneLabel.AutoSize = true;
            _zoneLabel.Location = new System.Drawing.Point(61, 26);
            _zoneLabel.Name = "_zoneLabel";
            _zoneLabel.Size = new System.Drawing.Size(32, 13);
            _zoneLabel.TabIndex = 2;
            _zoneLabel.Text = "Zone";
            // 
            // UCProcessBar
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            BackColor = System.Drawing.Color.White;
            Controls.Add(_quickSimPanel);
            Controls.Add(_vcSimPanel);
            Margin = new Padding(2);
            Name = "UCProcessBar";
            Size = new System.Drawing.Size(975, 175);
            ((System.ComponentModel.ISupportInitialize)m_trackbarProcess).EndInit();
            _quickSimPanel.ResumeLayout(false);
            _quickSimPanel.PerformLayout();
            _vcSimPanel.ResumeLayout(false);
            _vcSimPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            _vcSimGroup.ResumeLayout(false);
            _vcSimGroup.PerformLayout();
            ResumeLayout(false);
        }
    }
}
