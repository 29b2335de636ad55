/*
 * A tool-window control for robot targets taken from the static CAMObj. It counts each target's
 * motion errors by type and shows the counts in a grid, one row per error type. It then hands the
 * run from the first to the last failing target to a TargetOptimizer and shows the error counts of
 * the optimizer's cloned targets. On confirm it writes the result back. ShowHandle creates the
 * optimizer, so it must run before either button is used. RefreshData fills the selected, invalid
 * and neighbour-target fields, and both click handlers read them. Progress is split into 15% for
 * collision checks and 85% for the optimizer's callbacks.
 */
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.MachiningApplication;

namespace DRAVEVIO.Robotics.AppFx
{
    public class UCTargetOptimize : UserControl, IToolWindowCtrl
    {
        const int kButtonMarginTop = 3;

        List<RobotTarget> _selectedTargets;
        /// <summary>
        /// Holds the inclusive slice of _selectedTargets from the first failing target to the last
        /// one, so targets between them are included even when they have no error of their own.
        /// </summary>
        List<RobotTarget> _invalidTargets; // must have error
        /// <summary>
        /// The target just before the failing slice, or null when the slice starts at index 0.
        /// </summary>
        RobotTarget _previousValidTarget;
        /// <summary>
        /// The target just after the failing slice, or null when the slice ends at the last target.
        /// </summary>
        RobotTarget _nextValidTarget;
        /// <summary>
        /// Index in _selectedTargets where the _invalidTargets slice begins.
        /// </summary>
        int _invalidTargetOffset;

        TargetOptimizer _pathOptimizer;
        Vector3 _viewCenter;

        /// <summary>
        /// kErrorTypes and kErrorTypeNames are parallel arrays, and grid row i shows
        /// kErrorTypes[i], so both arrays and the grid rows must stay in the same order.
        /// </summary>
        static MotionErrorType[] kErrorTypes;
        static string[] kErrorTypeNames;
        /// <summary>
        /// Share of the progress bar used by the collision pass; the optimizer's callbacks fill the
        /// remaining 85.
        /// </summary>
        const int kCollisionCheckPercent = 15;

        /// <summary>
        /// While true, the preview button acts as Cancel; _optimizationCancelled is polled between
        /// steps of a running optimization.
        /// </summary>
        bool _isOptimizing;
        bool _optimizationCancelled;

        /// <summary>
        /// Set to true by the constructor and back to false by HideHandle.
        /// </summary>
        public static bool Active { get; set; }

        public event EventHandler OnOpen;

        public event EventHandler OnClose;

        public event EventHandler OnConfirm;

        public UCTargetOptimize()
        {
            this.InitializeComponent();

            _dataGrid.Columns[1].HeaderText = Resources.ErrorType;
            _dataGrid.Columns[2].HeaderText = Resources.Before;
            _dataGrid.Columns[3].HeaderText = Resources.After;

            m_grpAdvance.Text = Resources.AdvancedSettings;

            m_grpZAxis.Text = Resources.ZAxisRotationParam;
            m_lblZStep.Text = Resources.Stepdeg;
            m_lblZAngleRange.Text = Resources.AngleRangedeg;

            m_grpXAxis.Text = Resources.XAxisRotationParam;
            m_lblXAxis.Text = Resources.RotateAround;
            m_lblXStep.Text = Resources.Stepdeg;
            m_lblXAngleRange.Text = Resources.AngleRangedeg;

            _previewButton.Text = Resources.Optimize;
            _confirmButton.Text = Resources.Confirm;

            // The static tables are filled by the first instance only; later instances reuse them.
            if (kErrorTypes == null)
            {
                kErrorTypes = new MotionErrorType[] { MotionErrorType.OutsideReach, MotionErrorType.OutOfRange, MotionErrorType.Singularity,
                    MotionErrorType.WristFlip, MotionErrorType.LargeJointChange, MotionErrorType.CircleUncertain, MotionErrorType.Collision};
                kErrorTypeNames = new string[] { "Outside Reach", "Out of Range", "Singularity",
                    "Wrist Flip", "Large Joint Change", "Circle Uncertain", "Collision"};
            }

            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                MotionErrorType type = kErrorTypes[i];
                _dataGrid.Rows.Add(CreateDataGridViewRow(type, kErrorTypeNames[i]));

                // Only the Collision checkbox can be edited; the other rows stay ticked, read-only
                // and grey.
                if (type != MotionErrorType.Collision)
                {
                    _dataGrid.Rows[i].Cells[0].ReadOnly = true;
                    DataGridViewCellStyle style = new DataGridViewCellStyle();
                    style.BackColor = Color.LightGray;
                    _dataGrid.Rows[i].Cells[0].Style = style;
                }
            }

            // Collapsing the group changes its height, so the buttons are moved to sit
            // kButtonMarginTop pixels below it.
            this.m_grpAdvance.Collapsed = true; // by default
            int newY = this.m_grpAdvance.Location.Y + this.m_grpAdvance.Height + kButtonMarginTop;
            _previewButton.Location = new Point(_previewButton.Location.X, newY);
            _confirmButton.Location = new Point(_confirmButton.Location.X, newY);

            _isOptimizing = false;

            // Index 0 is the "TCP" item, which maps to XToolAxis = true when optimizing.
            this._xCombo.SelectedIndex = 0;

            Active = true;
        }

        /// <summary>
        /// Builds the cells for one grid row: the checkbox starts ticked, and the Before and After
        /// cells start empty.
        /// </summary>
        object[] CreateDataGridViewRow(MotionErrorType type, string name)
        {
            return new object[] { true, name, string.Empty, string.Empty };
        }

        /// <summary>
        /// Set from outside before the window is shown; its runtime type decides where targets and
        /// work-object offsets are read from.
        /// </summary>
        public static CAMObject CAMObj { get; set; }

        /// <summary>
        /// Reads the checkbox cell of the Collision row; the value is read as a bool.
        /// </summary>
        public bool IsCollisionChecked
        {
            get 
            {
                int row = this.RowIndexOf(MotionErrorType.Collision);
                return (bool)_dataGrid.Rows[row].Cells[0].Value;
            }
        }

        public bool IsLargeJointChangeChecked { get; set; }

        /// <summary>
        /// Flattens the nodes into one list, taking Target1 and then Target2 of each node in order
        /// and skipping null entries.
        /// </summary>
        List<RobotTarget> GetTargets(List<RobotInstructionNode> nodes)
        {
            List<RobotTarget> targets = new List<RobotTarget>();

            foreach (RobotInstructionNode node in nodes)
            {
                if (node.Target1 != null)
                {
                    targets.Add(node.Target1);
                }
                if (node.Target2 != null)
                {
                    targets.Add(node.Target2);
                }
            }
            return targets;
        }

        /// <summary>
        /// Returns the average of the targets' translations in the active work object, scaled by
        /// 1/1000, plus a work-object offset taken from CAMObj. For example, two targets at x =
        /// 1000 and x = 3000 give 4000 / (2 * 1000) = 2 before the offset is added. A null or empty
        /// list returns the zero vector.
        /// </summary>
        Vector3 CalculateViewCenter(List<RobotTarget> targets)
        {
            Vector3 viewCenter = Vector3.ZeroVector;

            double x = 0, y = 0, z = 0;

            if (targets != null && targets.Count > 0)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    Vector3 pos = targets[i].MatInActiveWobj.Translation;
                    x += pos.x;
                    y += pos.y;
                    z += pos.z;
                }

                Vector3 cameraMove = Vector3.ZeroVector;
                if (CAMObj is GeometryGroup)
                {
                    GeometryGroup gemoGroup = CAMObj as GeometryGroup;
                    cameraMove = gemoGroup.WorkObj.UserFrame.Translation;
                }
                else if (CAMObj is CAMProgramGroup)
                {
                    CAMProgramGroup camGroup = CAMObj as CAMProgramGroup;
                    if (camGroup.Children.Count > 0)
                    {
                        foreach (CAMOperation camOper in camGroup.Children)
                        {
                            cameraMove += camOper.WorkobjectMtx.Translation;
                        }
                        // Averages the work-object translations of all children; a group with no
                        // children leaves the offset at zero.
                        cameraMove /= (double)camGroup.Children.Count;
                    }
                }
                else if (CAMObj is CAMOperation)
                {
                    CAMOperation camOper = CAMObj as CAMOperation;
                    cameraMove = camOper.WorkobjectMtx.Translation;
                }

                Vector3 pos1 = new Vector3(x, y, z);
                viewCenter = cameraMove + (pos1 / (double)(targets.Count * 1000));
            }

            return viewCenter;
        }

        /// <summary>
        /// The Collision flag counts as an error only while the Collision row is ticked; otherwise
        /// only ErrorType is checked.
        /// </summary>
        bool HasErrorInTarget(RobotTarget t)
        {
            if (IsCollisionChecked)
            {
                return t.Collision || t.ErrorType != MotionErrorType.None;
            }
            return t.ErrorType != MotionErrorType.None;
        }

        /// <summary>
        /// All seven keys are seeded with 0 so every grid row finds a count. A target flagged as
        /// colliding is counted only under Collision, even if it also has another ErrorType. Any
        /// other ErrorType must be one of the seeded keys, since the dictionary indexer throws on a
        /// missing key. A null list gives all zeros.
        /// </summary>
        Dictionary<MotionErrorType, int> GroupByErrorType(List<RobotTarget> targets)
        {
            Dictionary<MotionErrorType, int> map = new Dictionary<MotionErrorType, int>();
            map.Add(MotionErrorType.OutsideReach, 0);
            map.Add(MotionErrorType.OutOfRange, 0);
            map.Add(MotionErrorType.Singularity, 0);
            map.Add(MotionErrorType.WristFlip, 0);
            map.Add(MotionErrorType.LargeJointChange, 0);
            map.Add(MotionErrorType.CircleUncertain, 0);
            map.Add(MotionErrorType.Collision, 0);

            if (targets != null)
            {
                foreach (RobotTarget target in targets)
                {
                    if (target.Collision)
                    {
                        ++map[MotionErrorType.Collision];
                    }
                    else if (target.ErrorType != MotionErrorType.None)
                    {
                        ++map[target.ErrorType];
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// Optionally recomputes each target's Collision flag, then finds the span of targets that
        /// have errors and its neighbours. For example, with 8 targets and errors at indices 2 and
        /// 5, the invalid slice is indices 2 to 5, the previous target is index 1 and the next is
        /// index 6. If no target has an error, the slice stays empty and both neighbours stay null.
        /// </summary>
        void RefreshData()
        {
            _previousValidTarget = null;
            _nextValidTarget = null;
            _invalidTargets = new List<RobotTarget>();

            // Check collision first
            if (this.IsCollisionChecked)
            {
                for (int i = 0; i < _selectedTargets.Count; i++)
                {
                    if (_optimizationCancelled)
                    {
                        break;
                    }
                    // Pumps the message queue so a second click on the preview button (now Cancel)
                    // is handled during this loop and sets _optimizationCancelled.
                    Application.DoEvents();

                    RobotTarget target = _selectedTargets[i];
                    target.Collision = _pathOptimizer.CheckCollision(target);
                    // Fills up to 15%; for example, with 4 targets the second check reports 15 * 2
                    // / 4 = 7.
                    this.ReportProgress(kCollisionCheckPercent * (i + 1) / _selectedTargets.Count);
                }
            }

            if (_optimizationCancelled)
            {
                return;
            }

            int firstInvalidIndex = _selectedTargets.FindIndex(HasErrorInTarget);
            int lastInvalidIndex = _selectedTargets.FindLastIndex(HasErrorInTarget);

            if (firstInvalidIndex >= 0 && lastInvalidIndex >= 0)
            {
                _invalidTargetOffset = firstInvalidIndex;
                for (int i = firstInvalidIndex; i <= lastInvalidIndex; i++)
                {
                    _invalidTargets.Add(_selectedTargets[i]);
                }

                if (firstInvalidIndex > 0)
                {
                    _previousValidTarget = _selectedTargets[firstInvalidIndex - 1];
                }
                else
                {
                    _previousValidTarget = null;
                }

                if (lastInvalidIndex < _selectedTargets.Count - 1)
                {
                    _nextValidTarget = _selectedTargets[lastInvalidIndex + 1];
                }
                else
                {
                    _nextValidTarget = null;
                }

                _viewCenter = this.CalculateViewCenter(_selectedTargets);
            }
        }

        void ReportProgress(int progressPercentage)
        {
            _progressBar.Value = progressPercentage;
        }

        /// <summary>
        /// Maps the optimizer's progress onto the range from 15 to 100: progress equal to the slice
        /// length gives 15 + 85 = 100. Optimize is only called when _invalidTargets is not empty,
        /// so the divisor is nonzero there.
        /// </summary>
        void _optimizer_ReportProgress(int progress)
        {
            this.ReportProgress(kCollisionCheckPercent + (85 * progress) / _invalidTargets.Count);
        }

        /// <summary>
        /// Handler for a one-shot timer: it stops its own timer and then hides the bar.
        /// </summary>
        void HideProgressBar(object obj, EventArgs args)
        {
            Timer timer = obj as Timer;
            timer.Stop();
            _progressBar.Visible = false;
        }

        /// <summary>
        /// Disables the button until the click handler that is still running re-enables it. The
        /// flags are set on both the optimizer and this control, so whichever loop is running
        /// stops.
        /// </summary>
        void CancelOptimization()
        {
            _previewButton.Enabled = false;
            _pathOptimizer.Cancelled = true;
            _optimizationCancelled = true;
        }

        /// <summary>
        /// The same button starts or cancels. A click during a run reaches this handler again
        /// through Application.DoEvents, sees _isOptimizing set, and takes the cancel branch.
        /// </summary>
        void _previewButton_Click(object sender, EventArgs e)
        {
            if (!_isOptimizing)
            {
                _previewButton.Text = Resources.Cancel;
                _isOptimizing = true;
                _optimizationCancelled = false;

                // Clears the Before and After columns so counts from an earlier run are not shown
                // during this one.
                for (int i = 0; i < UCTargetOptimize.kErrorTypes.Length; i++)
                {
                    DataGridViewRow row = _dataGrid.Rows[i];

                    row.Cells[2].Value = string.Empty;
                    row.Cells[3].Value = string.Empty;
                }

                _pathOptimizer.CollisionCheck = IsCollisionChecked;
                _pathOptimizer.ZStep = (double)_zStepNum.Value;
                _pathOptimizer.ZAxisMinAngle = (double)_zMinNum.Value;
                _pathOptimizer.ZAxisMaxAngle = (double)_zMaxNum.Value;
                _pathOptimizer.XToolAxis = this._xCombo.SelectedIndex == 0 ? true : false;
                _pathOptimizer.XStep = (double)_xStepNum.Value;
                _pathOptimizer.XAxisMinAngle = (double)_xMinNum.Value;
                _pathOptimizer.XAxisMaxAngle = (double)_xMaxNum.Value;
                _pathOptimizer.ReportProgress = new Action<int>(_optimizer_ReportProgress);

                _progressBar.Visible = true;
                // Any CAMObj that is neither a GeometryGroup nor a CAMProgramGroup is treated as a
                // CAMOperation.
                if (UCTargetOptimize.CAMObj is GeometryGroup)
                {
                    _selectedTargets = (UCTargetOptimize.CAMObj as GeometryGroup).RobotTargets;
                }
                else if (UCTargetOptimize.CAMObj is CAMProgramGroup)
                {
                    _selectedTargets = (UCTargetOptimize.CAMObj as CAMProgramGroup).RobotTargets;
                }
                else
                {
                    _selectedTargets = (UCTargetOptimize.CAMObj as CAMOperation).RobotTargets;
                }

                if (_selectedTargets.Count > 0)
                {
                    this.RefreshData(); // Check and Collision
                }
                else
                {
                    _invalidTargets = new List<RobotTarget>();
                }

                // Cancelled during the collision pass: the UI is restored and no counts are shown.
                if (_optimizationCancelled)
                {
                    _progressBar.Visible = false;
                    _previewButton.Enabled = true;
                    _previewButton.Text = Resources.Optimize;
                    _isOptimizing = false;
                    return;
                }

                // Before counts cover all selected targets, not just the failing slice.
                Dictionary<MotionErrorType, int> beforeOptimizeMap = this.GroupByErrorType(_selectedTargets);
                for (int i = 0; i < UCTargetOptimize.kErrorTypes.Length; i++)
                {
                    _dataGrid.Rows[i].Cells[2].Value = beforeOptimizeMap[UCTargetOptimize.kErrorTypes[i]].ToString();
                }

                if (_invalidTargets.Count > 0)
                {
                    _pathOptimizer.Cancelled = false;
                    _pathOptimizer.Optimize(_invalidTargets, _previousValidTarget, _nextValidTarget);
                }

                // If Optimize was skipped, this reads whatever clonedTargets already holds; a null
                // value gives all zeros.
                Dictionary<MotionErrorType, int> afterOptimizeMap = this.GroupByErrorType(_pathOptimizer.clonedTargets);

                for (int i = 0; i < UCTargetOptimize.kErrorTypes.Length; i++)
                {
                    _dataGrid.Rows[i].Cells[3].Value = afterOptimizeMap[UCTargetOptimize.kErrorTypes[i]].ToString();
                    // With collision checking off, the After cell for Collision copies Before,
                    // because no collisions were rechecked.
                    if (!_pathOptimizer.CollisionCheck && UCTargetOptimize.kErrorTypes[i] == MotionErrorType.Collision)
                    {
                        _dataGrid.Rows[i].Cells[3].Value = _dataGrid.Rows[i].Cells[2].Value;
                    }
                }

                // After a cancel the bar is hidden at once; otherwise it shows 100% for one second
                // before the timer hides it.
                if (_optimizationCancelled)
                {
                    _progressBar.Visible = false;
                    _previewButton.Enabled = true;
                }
                else
                {
                    this.ReportProgress(100);
                    Timer timer = new Timer();
                    timer.Interval = 1000;
                    timer.Tick += new EventHandler(HideProgressBar);
                    timer.Start();
                }

                _previewButton.Text = Resources.Optimize;
                _isOptimizing = false;

                // Confirm becomes available only when there was a failing slice to optimize.
                if (_invalidTargets.Count > 0)
                {
                    _confirmButton.Enabled = true;
                }
            }
            else
            {
                this.CancelOptimization();
            }
        }

        /// <summary>
        /// Applies the last optimization result to the failing slice, after the user agrees in a
        /// Yes/No prompt, and raises OnConfirm. clonedTargets is then cleared, so a second confirm
        /// asks the user to optimize again. The grid is redrawn with the new Before counts and
        /// empty After cells.
        /// </summary>
        void _confirmButton_Click(object sender, EventArgs e)
        {
            if (_pathOptimizer.clonedTargets == null) // cancelled or -->exception
            {
                MessageBox.Show("Please optimize first!");
                return;
            }

            if (MessageBox.Show("The robot path will be different from the tool path after optimization, Press Yes to continue?", "Optimization", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                return;
            }
            _pathOptimizer.UpdateTargets(_invalidTargets);

            if (this.OnConfirm != null)
            {
                this.OnConfirm(this, null);
            }

            _pathOptimizer.clonedTargets = null;
            _confirmButton.Enabled = false;

            // The Before counts are built from the targets' stored flags; collisions are not
            // rechecked here.
            Dictionary<MotionErrorType, int> beforeOptimizeMap = this.GroupByErrorType(_selectedTargets);
            for (int i = 0; i < UCTargetOptimize.kErrorTypes.Length; i++)
            {
                _dataGrid.Rows[i].Cells[2].Value = beforeOptimizeMap[UCTargetOptimize.kErrorTypes[i]].ToString();
                _dataGrid.Rows[i].Cells[3].Value = string.Empty;
            }
        }

        #region IToolWindow

        /// <summary>
        /// Stops any running optimization before clearing Active and raising OnClose.
        /// </summary>
        public void HideHandle()
        {
            if (_isOptimizing)
            {
                this.CancelOptimization();
            }

            UCTargetOptimize.Active = false;

            if (this.OnClose != null)
            {
                this.OnClose(this, null);
            }
        }

        /// <summary>
        /// Runs the close logic, then removes the tool window from UIEnvironment.Windows.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            this.HideHandle();
            UIEnvironment.Windows.Remove(tw);
        }

        /// <summary>
        /// Creates a new optimizer for the current CAMObj each time the window is shown, so CAMObj
        /// must be set first. Confirm stays disabled until an optimization finds targets with
        /// errors.
        /// </summary>
        public void ShowHandle()
        {
            _pathOptimizer = new TargetOptimizer(CAMObj);
            _pathOptimizer.CollisionCheck = IsCollisionChecked;
            _confirmButton.Enabled = false;

            if (this.OnOpen != null)
            {
                this.OnOpen(this, null);
            }
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            this.ShowHandle();
        }

        #endregion
        /// <summary>
        /// Scans kErrorTypes for the Collision entry, which is the last of the seven in the current
        /// table, and returns its index, or 0 if none matches.
        /// </summary>
        int RowIndexOf(MotionErrorType errType)
        {
            int rowIndex = 0; ;
            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                if (kErrorTypes[i] == MotionErrorType.Collision)
                {
                    rowIndex = i;
                    break;
                }
            }

            return rowIndex;
        }

        /// <summary>
        /// Drops the row highlight once focus leaves the grid.
        /// </summary>
        private void _dataGrid_Leave(object sender, EventArgs e)
        {
            _dataGrid.ClearSelection();
        }

        /// <summary>
        /// Keeps both buttons kButtonMarginTop pixels below the advanced group whenever it expands
        /// or collapses.
        /// </summary>
        private void _advancedGroup_CollapseChanged(CollapsibleGroupBox sender, bool bCollapsed)
        {
            int newY = this.m_grpAdvance.Location.Y + this.m_grpAdvance.Height + kButtonMarginTop;
            _previewButton.Location = new Point(_previewButton.Location.X, newY);
            _confirmButton.Location = new Point(_confirmButton.Location.X, newY);
        }

        /// <summary>
        /// Disposes the designer's component container before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Button _previewButton;
        private Button _confirmButton;
        private Label m_lblXAngleRange;
        private NumericUpDown _xMinNum;
        private NumericUpDown _xMaxNum;
        private Label m_lblXStep;
        private NumericUpDown _xStepNum;
        private GroupBox m_grpXAxis;
        private GroupBox m_grpZAxis;
        private Label m_lblZStep;
        private NumericUpDown _zStepNum;
        private Label m_lblZAngleRange;
        private NumericUpDown _zMaxNum;
        private NumericUpDown _zMinNum;
        private CollapsibleGroupBox m_grpAdvance;
        private DataGridView _dataGrid;
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private ProgressBar _progressBar;
        private ComboBox _xCombo;
        private Label m_lblXAxis;

        /// <summary>
        /// Builds the designer layout. The constructor replaces the header, label and button texts
        /// with Resources strings afterwards. Defaults: both steps are 5, the x range is -20 to 20,
        /// the z range is -180 to 180, and every spinner is limited to ±180 (the steps to 0 to
        /// 180).
        /// </summary>
        private void InitializeComponent()
        {
            this._previewButton = new Button();
            this._confirmButton = new Button();
            this._dataGrid = new DataGridView();
            this.Column1 = new DataGridViewCheckBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this._progressBar = new ProgressBar();
            this.m_grpAdvance = new CollapsibleGroupBox();
            this.m_grpXAxis = new GroupBox();
            this._xCombo = new ComboBox();
            this.m_lblXAxis = new Label();
            this.m_lblXStep = new Label();
            this._xStepNum = new NumericUpDown();
            this.m_lblXAngleRange = new Label();
            this._xMaxNum = new NumericUpDown();
            this._xMinNum = new NumericUpDown();
            this.m_grpZAxis = new GroupBox();
            this.m_lblZStep = new Label();
            this._zStepNum = new NumericUpDown();
            this.m_lblZAngleRange = new Label();
            this._zMaxNum = new NumericUpDown();
            this._zMinNum = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
            this.m_grpAdvance.SuspendLayout();
            this.m_grpXAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._xStepNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMaxNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMinNum)).BeginInit();
            this.m_grpZAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._zStepNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMaxNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMinNum)).BeginInit();
            this.SuspendLayout();
            // 
            // _previewButton
            // 
            this._previewButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._previewButton.Location = new Point(591, 372);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new Size(75, 23);
            this._previewButton.TabIndex = 0;
            this._previewButton.Text = "Optimize";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new EventHandler(this._previewButton_Click);
            // 
            // _confirmButton
            // 
            this._confirmButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._confirmButton.Enabled = false;
            this._confirmButton.Location = new Point(672, 372);
            this._confirmButton.Name = "_confirmButton";
            this._confirmButton.Size = new Size(75, 23);
            this._confirmButton.TabIndex = 1;
            this._confirmButton.Text = "Confirm";
            this._confirmButton.UseVisualStyleBackColor = true;
            this._confirmButton.Click += new EventHandler(this._confirmButton_Click);
            // 
            // _dataGrid
            // 
            this._dataGrid.AllowUserToAddRows = false;
            this._dataGrid.AllowUserToDeleteRows = false;
            this._dataGrid.AllowUserToResizeRows = false;
            this._dataGrid.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this._dataGrid.BackgroundColor = Color.White;
            this._dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this._dataGrid.Location = new Point(3, 3);
            this._dataGrid.Name = "_dataGrid";
            this._dataGrid.RowHeadersVisible = false;
            this._dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._dataGrid.ShowCellErrors = false;
            this._dataGrid.ShowCellToolTips = false;
            this._dataGrid.ShowEditingIcon = false;
            this._dataGrid.ShowRowErrors = false;
            this._dataGrid.Size = new Size(744, 180);
            this._dataGrid.TabIndex = 9;
            this._dataGrid.Leave += new EventHandler(this._dataGrid_Leave);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.Width = 30;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "ErrorType";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Before";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 60;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "After";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Width = 60;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this._progressBar.Location = new Point(3, 412);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new Size(744, 23);
            this._progressBar.TabIndex = 10;
            this._progressBar.Visible = false;
            // 
            // m_grpAdvance
            // 
            this.m_grpAdvance.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.m_grpAdvance.Collapsed = false;
            this.m_grpAdvance.CollapseHeight = 22;
            this.m_grpAdvance.Controls.Add(this.m_grpXAxis);
            this.m_grpAdvance.Controls.Add(this.m_grpZAxis);
            this.m_grpAdvance.Location = new Point(4, 187);
            this.m_grpAdvance.Name = "m_grpAdvance";
            this.m_grpAdvance.Size = new Size(746, 179);
            this.m_grpAdvance.TabIndex = 7;
            this.m_grpAdvance.TabStop = false;
            this.m_grpAdvance.Text = "Advanced Setting";
            this.m_grpAdvance.CollapseChanged += new CollapsibleGroupBox.OnCollapseChanged(this._advancedGroup_CollapseChanged);
            // 
            // m_grpXAxis
            // 
            this.m_grpXAxis.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.m_grpXAxis.Controls.Add(this._xCombo);
            this.m_grpXAxis.Controls.Add(this.m_lblXAxis);
            this.m_grpXAxis.Controls.Add(this.m_lblXStep);
            this.m_grpXAxis.Controls.Add(this._xStepNum);
            this.m_grpXAxis.Controls.Add(this.m_lblXAngleRange);
            this.m_grpXAxis.Controls.Add(this._xMaxNum);
            this.m_grpXAxis.Controls.Add(this._xMinNum);
            this.m_grpXAxis.Location = new Point(7, 77);
            this.m_grpXAxis.Name = "m_grpXAxis";
            this.m_grpXAxis.Size = new Size(733, 96);
            this.m_grpXAxis.TabIndex = 9;
            this.m_grpXAxis.TabStop = false;
            this.m_grpXAxis.Text = "x-axis rotation param";
            // 
            // _xCombo
            // 
            this._xCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._xCombo.FormattingEnabled = true;
            this._xCombo.Items.AddRange(new object[] {
            "TCP",
            "Contact"});
            this._xCombo.Location = new Point(116, 20);
            this._xCombo.Name = "_xCombo";
            this._xCombo.Size = new Size(122, 21);
            this._xCombo.TabIndex = 14;
            // 
            // m_lblXAxis
            // 
            this.m_lblXAxis.AutoSize = true;
            this.m_lblXAxis.Location = new Point(6, 24);
            this.m_lblXAxis.Name = "m_lblXAxis";
            this.m_lblXAxis.Size = new Size(73, 13);
            this.m_lblXAxis.TabIndex = 13;
            this.m_lblXAxis.Text = "rotate around:";
            // 
            // m_lblXStep
            // 
            this.m_lblXStep.AutoSize = true;
            this.m_lblXStep.Location = new Point(6, 48);
            this.m_lblXStep.Name = "m_lblXStep";
            this.m_lblXStep.Size = new Size(54, 13);
            this.m_lblXStep.TabIndex = 6;
            this.m_lblXStep.Text = "step (deg)";
            // 
            // _xStepNum
            // 
            this._xStepNum.Location = new Point(116, 45);
            this._xStepNum.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this._xStepNum.Name = "_xStepNum";
            this._xStepNum.Size = new Size(56, 20);
            this._xStepNum.TabIndex = 7;
            this._xStepNum.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // m_lblXAngleRange
            // 
            this.m_lblXAngleRange.AutoSize = true;
            this.m_lblXAngleRange.Location = new Point(6, 70);
            this.m_lblXAngleRange.Name = "m_lblXAngleRange";
            this.m_lblXAngleRange.Size = new Size(90, 13);
            this.m_lblXAngleRange.TabIndex = 5;
            this.m_lblXAngleRange.Text = "angle range (deg)";
            // 
            // _xMaxNum
            // 
            this._xMaxNum.Location = new Point(182, 68);
            this._xMaxNum.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this._xMaxNum.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this._xMaxNum.Name = "_xMaxNum";
            this._xMaxNum.Size = new Size(56, 20);
            this._xMaxNum.TabIndex = 4;
            this._xMaxNum.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // _xMinNum
            // 
            this._xMinNum.Location = new Point(116, 68);
            this._xMinNum.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this._xMinNum.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this._xMinNum.Name = "_xMinNum";
            this._xMinNum.Size = new Size(56, 20);
            this._xMinNum.TabIndex = 4;
            this._xMinNum.Value = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            // 
            // m_grpZAxis
            // 
            this.m_grpZAxis.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.m_grpZAxis.Controls.Add(this.m_lblZStep);
            this.m_grpZAxis.Controls.Add(this._zStepNum);
            this.m_grpZAxis.Controls.Add(this.m_lblZAngleRange);
            this.m_grpZAxis.Controls.Add(this._zMaxNum);
            this.m_grpZAxis.Controls.Add(this._zMinNum);
            this.m_grpZAxis.Location = new Point(7, 13);
            this.m_grpZAxis.Name = "m_grpZAxis";
            this.m_grpZAxis.Size = new Size(733, 65);
            this.m_grpZAxis.TabIndex = 10;
            this.m_grpZAxis.TabStop = false;
            this.m_grpZAxis.Text = "z-axis rotation param";
            // 
            // m_lblZStep
            // 
            this.m_lblZStep.AutoSize = true;
            this.m_lblZStep.Location = new Point(6, 20);
            this.m_lblZStep.Name = "m_lblZStep";
            this.m_lblZStep.Size = new Size(54, 13);
            this.m_lblZStep.TabIndex = 6;
            this.m_lblZStep.Text = "step (deg)";
            // 
            // _zStepNum
            // 
            this._zStepNum.Location = new Point(116, 16);
            this._zStepNum.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this._zStepNum.Name = "_zStepNum";
            this._zStepNum.Size = new Size(56, 20);
            this._zStepNum.TabIndex = 7;
            this._zStepNum.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // m_lblZAngleRange
            // 
            this.m_lblZAngleRange.AutoSize = true;
            this.m_lblZAngleRange.Location = new Point(6, 41);
            this.m_lblZAngleRange.Name = "m_lblZAngleRange";
            this.m_lblZAngleRange.Size = new Size(90, 13);
            this.m_lblZAngleRange.TabIndex = 5;
            this.m_lblZAngleRange.Text = "angle range (deg)";
            // 
            // _zMaxNum
            // 
            this._zMaxNum.Location = new Point(182, 39);
            this._zMaxNum.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this._zMaxNum.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this._zMaxNum.Name = "_zMaxNum";
            this._zMaxNum.Size = new Size(56, 20);
            this._zMaxNum.TabIndex = 4;
            this._zMaxNum.Value = new decimal(new int[] {
            180,
            0,
            0,
            0});
            // 
            // _zMinNum
            // 
            this._zMinNum.Location = new Point(116, 39);
            this._zMinNum.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this._zMinNum.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this._zMinNum.Name = "_zMinNum";
            this._zMinNum.Size = new Size(56, 20);
            this._zMinNum.TabIndex = 4;
            this._zMinNum.Value = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            // 
            // UCTargetOptimize
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this.m_grpAdvance);
            this.Controls.Add(this._previewButton);
            this.Controls.Add(this._confirmButton);
            this.Controls.Add(this._dataGrid);
            this.Name = "UCTargetOptimize";
            this.Size = new Size(750, 438);
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
            this.m_grpAdvance.ResumeLayout(false);
            this.m_grpXAxis.ResumeLayout(false);
            this.m_grpXAxis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._xStepNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMaxNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._xMinNum)).EndInit();
            this.m_grpZAxis.ResumeLayout(false);
            this.m_grpZAxis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._zStepNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMaxNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._zMinNum)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
