/*
 * Finds the span of robot targets with motion errors (and, optionally, collisions) in the current
 * program, hands that span to a TargetOptimizer that tries rotations about the Z and X axes within
 * user-set ranges, and shows per-error-type counts before and after in a grid.
 * BeforeShowToolWindow must run first because it creates _pathOptimizer, which both buttons use.
 * The Optimize button doubles as Cancel: RefreshData marks collisions and picks the span, Optimize
 * produces cloned targets, and the 3D preview shows both. Confirm then writes the optimized
 * targets back into the quick-simulator edit points by position. The static ProgramGroup must be
 * set before any of this runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.PathEdit;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class UCTargetOptimize : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Pixel gap between the bottom of the advanced group and the two buttons, used whenever
        /// the group is laid out or collapses.
        /// </summary>
        const int kButtonMarginTop = 3;
        /// <summary>
        /// Share of the progress bar given to the collision pass; the optimizer's progress fills
        /// the remaining 85 percent.
        /// </summary>
        const int kCollisionCheckPercent = 15;

        private RobotPathPreview _preview;

        /// <summary>
        /// _selectedTargets holds every target of the program. _invalidTargets holds the contiguous
        /// run from the first to the last target with an error, so valid targets in between are
        /// included. The previous and next valid targets are the neighbours just outside that run,
        /// and are null at either end of the path.
        /// </summary>
        private List<RobotTarget> _selectedTargets;
        private List<RobotTarget> _invalidTargets;
        private RobotTarget _previousValidTarget;
        private RobotTarget _nextValidTarget;

        /// <summary>
        /// Index in _selectedTargets of the first invalid target. Confirm adds it to each loop
        /// index to find the matching edit point in the simulator trajectory, so it depends on that
        /// trajectory lining up one-to-one with the targets.
        /// </summary>
        private int _invalidTargetOffset;

        private TargetOptimizer _pathOptimizer;

        private Vector3 _viewCenter;

        /// <summary>
        /// Static, so every instance shares one program group.
        /// </summary>
        public static ProgramGroup ProgramGroup { get; set; }

        /// <summary>
        /// Reads the checkbox in the Collision row. That is the only editable checkbox, and every
        /// row starts with true, so the cast to bool has a value.
        /// </summary>
        public bool IsCollisionChecked
        {
            get
            {
                int rowIdx = RowIndexOf(MotionErrorType.Collision);
                return (bool)_dataGrid.Rows[rowIdx].Cells[0].Value;
            }
        }

        public bool IsLargeJointChangeChecked { get; set; }

        /// <summary>
        /// Filled once by the first constructor and shared by all instances. The order of
        /// kErrorTypes sets the grid row order, and kErrorTypeNames is a parallel array of display
        /// names.
        /// </summary>
        private static MotionErrorType[] kErrorTypes;
        private static string[] kErrorTypeNames;

        public UCTargetOptimize()
        {
            InitializeComponent();
            _dataGrid.Columns[1].HeaderText = Resources.ErrorType;
            _dataGrid.Columns[2].HeaderText = Resources.Before;
            _dataGrid.Columns[3].HeaderText = Resources.After;

            m_grpAdvance.Text = Resources.AdvancedSettings;

            m_grpZAxis.Text = Resources.ZAxisRotationParam;
            m_lblZStep.Text = Resources.Stepdeg;
            m_lblZAngleRange.Text = Resources.AngleRangedeg;

            m_grpXAxis.Text = Resources.XAxisRotationParam;
            m_lblXStep.Text = Resources.Stepdeg;
            m_lblXAngleRange.Text = Resources.AngleRangedeg;

            _previewButton.Text = Resources.Optimize;
            _confirmButton.Text = Resources.Confirm;
            _preview = new RobotPathPreview();

            if (kErrorTypes == null)
            {
                kErrorTypes = new MotionErrorType[]
                {
                    MotionErrorType.OutsideReach,
                    MotionErrorType.OutOfJointLimits,
                    MotionErrorType.Singularity,
                    MotionErrorType.WristFlip,
                    MotionErrorType.LargeJointChange,
                    MotionErrorType.CircleUncertain,
                    MotionErrorType.Collision
                };

                kErrorTypeNames = new string[] 
                {
                    "Outside Reach",
                    "Out of Range",
                    "Singularity",
                    "Wrist Flip",
                    "Large Joint Change",
                    "Circle Uncertain",
                    "Collision",
                };
            }

            // Row i of the grid corresponds to kErrorTypes[i]. Every later grid update indexes
            // rows this way.
            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                MotionErrorType type = kErrorTypes[i];
                _dataGrid.Rows.Add(this.CreateDataGridViewRow(type, kErrorTypeNames[i]));

                // Only the Collision checkbox can be toggled. The others stay fixed at true and
                // are greyed out.
                if (type != MotionErrorType.Collision)
                {
                    _dataGrid.Rows[i].Cells[0].ReadOnly = true;

                    DataGridViewCellStyle style = new DataGridViewCellStyle();
                    style.BackColor = Color.LightGray;
                    _dataGrid.Rows[i].Cells[0].Style = style;
                }
            }

            // Collapses the advanced group and places the buttons under its new height, using the
            // same calculation as _advancedGroup_CollapseChanged.
            m_grpAdvance.Collapsed = true;
            int offset = 0;
            offset = m_grpAdvance.Location.Y + m_grpAdvance.Height + kButtonMarginTop;
            _previewButton.Location = new Point(_previewButton.Location.X, offset);
            _confirmButton.Location = new Point(_confirmButton.Location.X, offset);

            _isOptimizing = false;
        }

        private object[] CreateDataGridViewRow(MotionErrorType type, string name)
        {
            return new object[] { true, name, string.Empty, string.Empty };
        }

        /// <summary>
        /// Flattens instruction nodes into targets, adding Target1 and then Target2 of each node
        /// and skipping nulls, so a node with both contributes two targets.
        /// </summary>
        private List<RobotTarget> GetTargets(List<RobotInstructionNode> nodes)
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
        /// Averages the work-object translations, scales the result by 1/1000 and adds the
        /// user-frame translation. Example: x values 100 and 300 give 400 / 2000 = 0.2, plus the
        /// frame's x. A null or empty list returns the zero vector with no frame offset.
        /// </summary>
        private Vector3 CalculateViewCenter(List<RobotTarget> targets)
        {
            Vector3 center = Vector3.ZeroVector;

            double xsum = 0.0, ysum = 0.0, zsum = 0.0;
            if (targets != null && targets.Count > 0)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    Vector3 t = targets[i].MatInActiveWobj.Translation;
                    xsum += t.x;
                    ysum += t.y;
                    zsum += t.z;
                }
                center = new Vector3(xsum, ysum, zsum) / (double)(targets.Count * 1000) + CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.UserFrame.Translation;
            }

            return center;
        }

        /// <summary>
        /// Counts a target's collision flag as an error only when collision checking is ticked.
        /// </summary>
        private bool HasErrorInTarget(RobotTarget t)
        {
            if(IsCollisionChecked)
            {
                return t.Collision || t.ErrorType != MotionErrorType.None;
            }
            else
            {
                return t.ErrorType != MotionErrorType.None;
            }
        }

        /// <summary>
        /// Counts each target at most once, and a collision takes precedence over its ErrorType.
        /// Only the seven seeded keys can be incremented, because ++ on an absent key throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<MotionErrorType, int> GroupByErrorType(List<RobotTarget> targets)
        {
            Dictionary<MotionErrorType, int> result = new Dictionary<MotionErrorType,int>();
            result.Add(MotionErrorType.OutsideReach, 0);
            result.Add(MotionErrorType.OutOfJointLimits, 0);
            result.Add(MotionErrorType.Singularity, 0);
            result.Add(MotionErrorType.WristFlip, 0);
            result.Add(MotionErrorType.LargeJointChange, 0);
            result.Add(MotionErrorType.CircleUncertain, 0);
            result.Add(MotionErrorType.Collision, 0);

            if (targets != null)
            {
                foreach (RobotTarget t in targets)
                {
                    if (t.Collision)
                    {
                        result[MotionErrorType.Collision]++;
                    }
                    else if (t.ErrorType != MotionErrorType.None)
                    {
                        result[t.ErrorType]++;
                    }
                }
            }

            return result;
        }

        private void RefreshData()
        {
            _previousValidTarget = null;
            _nextValidTarget = null;
            _invalidTargets = new List<RobotTarget>();

            // Recomputes each target's collision flag, filling the progress bar from 0 to
            // kCollisionCheckPercent.
            if (IsCollisionChecked)
            {
                for (int i = 0; i < _selectedTargets.Count; i++)
                {
                    if (_optimizationCancelled)
                    {
                        break;
                    }

                    // Lets the UI process input during the loop, so a Cancel click re-enters
                    // _previewButton_Click and sets _optimizationCancelled.
                    Application.DoEvents();
                    RobotTarget t = _selectedTargets[i];
                    t.Collision = _pathOptimizer.CheckCollision(t);
                    // Integer arithmetic. Example: with 4 targets, i = 1 gives 15 * 2 / 4 = 7.
                    this.ReportProgress(kCollisionCheckPercent * (i + 1) / _selectedTargets.Count);
                }
            }

            if (_optimizationCancelled)
            {
                return;
            }

            // Example: error flags [ok, err, ok, err, ok] give first 1 and last 3. The invalid
            // span is then targets 1–3, the offset is 1, the previous target is index 0 and the
            // next is index 4. If there are no errors both values are -1 and the span stays empty.
            int first = _selectedTargets.FindIndex(HasErrorInTarget);
            int last = _selectedTargets.FindLastIndex(HasErrorInTarget);

            if (first >= 0 && last >= 0)
            {
                _invalidTargetOffset = first;

                for (int i = first; i <= last; i++)
                {
                    _invalidTargets.Add(_selectedTargets[i]);
                }

                List<RobotTarget> targets = this.GetTargets(ProgramGroup.GetRobotPath()); 

                if (first > 0)
                {
                    _previousValidTarget = _selectedTargets[first - 1];
                }
                else
                {
                    _previousValidTarget = null;
                }

                if (last < _selectedTargets.Count - 1)
                {
                    _nextValidTarget = _selectedTargets[last + 1];
                }
                else
                {
                    _nextValidTarget = null;
                }

                // The view is centred over all selected targets, not just the invalid span.
                _viewCenter = CalculateViewCenter(_selectedTargets);
            }
        }

        /// <summary>
        /// Setting ProgressBar.Value outside Minimum..Maximum (0..100 by default) throws.
        /// </summary>
        private void ReportProgress(int progressPercentage)
        {
            _progressBar.Value = progressPercentage;
        }

        /// <summary>
        /// Maps optimizer progress, counted in invalid targets, onto 15..100. Example: 4 of 10
        /// gives 15 + 85 * 4 / 10 = 49.
        /// </summary>
        void _optimizer_ReportProgress(int progress)
        {
            this.ReportProgress(kCollisionCheckPercent + (85 * progress / _invalidTargets.Count));
        }

        /// <summary>
        /// Runs once: the timer stops itself and then hides the bar one second after completion.
        /// </summary>
        private void HideProgressBar(object obj, EventArgs args)
        {
            Timer timer = obj as Timer;
            timer.Stop();
            _progressBar.Visible = false;
        }

        /// <summary>
        /// Disables the button until the running click handler unwinds. It sets both cancellation
        /// flags: the optimizer's own flag and the local one checked in RefreshData and here.
        /// </summary>
        private void CancelOptimization()
        {
            _previewButton.Enabled = false;
            _pathOptimizer.Cancelled = true;
            _optimizationCancelled = true;
        }

        private bool _isOptimizing;
        private bool _optimizationCancelled;

        private void _previewButton_Click(object sender, EventArgs e)
        {
            if (!_isOptimizing)
            {
                // This branch starts a run. A click arriving while it runs takes the else branch
                // and cancels instead.
                _previewButton.Text = "Cancel";
                _isOptimizing = true;
                _optimizationCancelled = false;
                for (int i = 0; i < kErrorTypes.Length; i++)
                {
                    DataGridViewRow row = _dataGrid.Rows[i];
                    row.Cells[2].Value = string.Empty;
                    row.Cells[3].Value = string.Empty;
                }

                // The optimizer settings are copied from the controls at the start of each run, so
                // edits made mid-run have no effect.
                _pathOptimizer.CollisionCheck = this.IsCollisionChecked;
                _pathOptimizer.ZStep = (double)_zStepNum.Value;
                _pathOptimizer.ZAxisMinAngle = (double)_zMinNum.Value;
                _pathOptimizer.ZAxisMaxAngle = (double)_zMaxNum.Value;
                _pathOptimizer.XStep = (double)_xStepNum.Value;
                _pathOptimizer.XAxisMinAngle = (double)_xMinNum.Value;
                _pathOptimizer.XAxisMaxAngle = (double)_xMaxNum.Value;

                _pathOptimizer.ReportProgress = this._optimizer_ReportProgress;

                _progressBar.Visible = true;

                _selectedTargets = ProgramGroup.GetRobotTargets();
                _invalidTargets = new List<RobotTarget>();

                if (_selectedTargets.Count > 0)
                {
                    this.RefreshData();
                }
                
                // Cancelled during the collision pass: restores the button and leaves the grid
                // with the Before and After cells already cleared.
                if (_optimizationCancelled)
                {
                    _progressBar.Visible = false;
                    _previewButton.Enabled = true;
                    _previewButton.Text = "Optimize";
                    _isOptimizing = false;
                    return;
                }

                // The Before counts include collision flags just set by RefreshData when checking
                // is on.
                Dictionary<MotionErrorType, int> errorCounter = this.GroupByErrorType(_selectedTargets);
                for (int i = 0; i < kErrorTypes.Length; i++)
                {
                    _dataGrid.Rows[i].Cells[2].Value = errorCounter[kErrorTypes[i]].ToString();
                }

                // Optimize runs only when an error span exists. Otherwise the After counts come
                // from whatever clonedTargets the optimizer already holds.
                if(_invalidTargets.Count > 0)
                {
                    _pathOptimizer.Cancelled = false;
                    _pathOptimizer.Optimize(_invalidTargets, _previousValidTarget, _nextValidTarget);
                }

                errorCounter = this.GroupByErrorType(_pathOptimizer.clonedTargets);
                for (int i = 0; i < kErrorTypes.Length; i++)
                {
                    _dataGrid.Rows[i].Cells[3].Value = errorCounter[kErrorTypes[i]].ToString();
                    // With collision checking off the optimizer does not evaluate collisions, so
                    // the After collision count copies the Before value.
                    if(!_pathOptimizer.CollisionCheck && kErrorTypes[i] == MotionErrorType.Collision)
                    {
                        _dataGrid.Rows[i].Cells[3].Value = _dataGrid.Rows[i].Cells[2].Value;
                    }
                }

                //path preview
                _preview.Clear();
                // Draws the whole path, then the original targets at 1.0 and the optimized clones
                // at 2.0, then recentres the view.
                _preview.Draw(ProgramGroup.GetRobotPath());
                _preview.DrawSelection(_selectedTargets, 1.0);
                _preview.DrawSelection(_pathOptimizer.clonedTargets, 2.0);
                _preview.Attach();
                _preview.TranslateViewCenter(_viewCenter, 10.0f);

                // The preview is drawn even after a cancel; the bar is hidden at once instead of
                // after the one-second timer.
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
                    timer.Tick += new EventHandler(this.HideProgressBar);
                    timer.Start();
                }

                _previewButton.Text = "Optimize";
                _isOptimizing = false;

                // Confirm is enabled only when there was an invalid span to optimize.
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

        private void _confirmButton_Click(object sender, EventArgs e)
        {
            // clonedTargets is cleared after each Confirm, so a second Confirm without a new run
            // stops here.
            if (_pathOptimizer.clonedTargets == null)
            {
                MessageBox.Show("Please optimize first!");
                return;
            }
            DialogResult res = MessageBox.Show("The robot path will be different from the tool path after optimization, Press Yes to continue?",
                                               "Optimization", MessageBoxButtons.YesNo, MessageBoxIcon.None,MessageBoxDefaultButton.Button1);
            if (res == DialogResult.No)
                return;

            // Applies the optimized values to the invalid span, then pushes each updated target
            // into the edit point at offset + idx of the simulator trajectory.
            _pathOptimizer.UpdateTargets(_invalidTargets);

            List<EditPoint> trajectory = ProgramGroup.Sim.Simulate.QuickSimulator.Data.ShowPoints;
            for (int idx = 0; idx < _invalidTargets.Count; idx++)
            {
                RobotTarget t = _invalidTargets[idx];
                EditPoint editpoint = trajectory[_invalidTargetOffset + idx];
                SimulationClient.UpdataEditpoint(ProgramGroup.Operationlist[t.OperationIndex].theOperationData, editpoint, t);
                // Resets the edit point's error from its instruction type, treating NotReady as
                // Allok.
                editpoint.mError = SimOperationData.initErrorType(editpoint.Intype);
                if (editpoint.mError == ErrorType.NotReady)
                {
                    editpoint.mError = ErrorType.Allok;
                }
                editpoint.OpPoint.CurrMatrix = editpoint.MatInWobj0;
                editpoint.OpPoint.Joints = t.DoubleJoints();
                editpoint.OpPoint.ErrorType = t.ErrorType;
                ProgramGroup.Sim.ProcessBar.UpdatePoint(editpoint);
            }

            _pathOptimizer.clonedTargets = null;
            _confirmButton.Enabled = false;

            if (ProgramGroup.Parent.PathEdit.Active)
            {
                ProgramGroup.Parent.PathEdit.Update();
            }
            ProgramGroup.UpdatePreview();

            // Recounts the Before column from the now-updated targets and clears After until the
            // next run.
            Dictionary<MotionErrorType, int> errorCounter = this.GroupByErrorType(_selectedTargets);
            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                _dataGrid.Rows[i].Cells[2].Value = errorCounter[kErrorTypes[i]].ToString();
                _dataGrid.Rows[i].Cells[3].Value = string.Empty;
            }
        }

        #region IToolWindowCtrl Members

        /// <summary>
        /// Hiding the window cancels any running optimization and removes the preview from the
        /// view.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            if (_isOptimizing)
            {
                this.CancelOptimization();
            }
            _preview.Clear();
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            // A fresh optimizer is created on every show, discarding clones from any earlier
            // session. Confirm stays disabled until a new run.
            _pathOptimizer = new TargetOptimizer(ProgramGroup);
            _pathOptimizer.CollisionCheck = this.IsCollisionChecked;

            List<RobotInstructionNode> nodes = ProgramGroup.GetRobotPath();
            List<RobotTarget> targets = this.GetTargets(nodes);

            _viewCenter = CalculateViewCenter(targets);

            // draw robot paths
            _preview.Clear();
            _preview.Draw(nodes);
            _preview.DrawSelection(_selectedTargets, 1.0);
            _preview.Attach();

            _preview.TranslateViewCenter(_viewCenter, 10.0f);

            _confirmButton.Enabled = false;
        }

        #endregion

        /// <summary>
        /// Scans kErrorTypes for the Collision entry and returns its index, or 0 if it is absent.
        /// </summary>
        private int RowIndexOf(MotionErrorType errType)
        {
            int index = 0;
            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                if (kErrorTypes[i] == MotionErrorType.Collision)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Clears the selection when focus leaves so no row stays highlighted.
        /// </summary>
        private void _dataGrid_Leave(object sender, EventArgs e)
        {
            _dataGrid.ClearSelection();
        }

        /// <summary>
        /// The group's height changes when it collapses, so the buttons are moved to stay just
        /// below it.
        /// </summary>
        private void _advancedGroup_CollapseChanged(CollapsibleGroupBox sender, bool bCollapsed)
        {
            int offset = m_grpAdvance.Location.Y + m_grpAdvance.Height + kButtonMarginTop;
            _previewButton.Location = new Point(_previewButton.Location.X, offset);
            _confirmButton.Location = new Point(_confirmButton.Location.X, offset);
        }
    }
}
