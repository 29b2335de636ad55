/*
 * Thins a converted robot path inside a tool window. Preview runs the selected filter (same line,
 * offset, or offset plus travel length) over the last confirmed path and draws the result, with
 * removed points as red spheres. Confirm writes that result into the caller's lists and pushes the
 * prior state onto an undo stack, and Undo pops it back. All path state is static, so ResetPath
 * must run first and every panel instance shares the same lists and history.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System;
using AppResources = DRAVEVIO.Robotics.Process.App.Resources;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class UCReinterpolation : UserControl, IToolWindowCtrl
    {

        /// <summary>
        /// Earlier confirmed states, newest on top; Confirm pushes only when the point count
        /// changed, and ResetPath empties it.
        /// </summary>
        static Stack<List<ProgramGroupData>> _history = new Stack<List<ProgramGroupData>>();
        /// <summary>
        /// Set by ResetPath and not set back to false anywhere in this class; Preview and Confirm
        /// refuse to run until it is true.
        /// </summary>
        static bool _isPathSet = false;

        public const bool SAMELINE_ORIENTATION_EQUAL = true;
        public const bool DISTANCE_ORIENTATION_EQUAL = true;

        /// <summary>
        /// _actualList is the caller's data, and ApplyResult writes into it. _currentList is the
        /// last confirmed state. _previewList holds the pending result until Confirm, Undo or the
        /// next ResetPath.
        /// </summary>
        static List<ProgramGroupData> _actualList;
        static List<ProgramGroupData> _currentList;
        static List<ProgramGroupData> _previewList;

        // For display only, never operate this object
        private SphereCloudPreview _previewPointCloud;

        /// <summary>
        /// Draws the whole flattened path for either the preview or the applied result, and is
        /// cleared before each draw.
        /// </summary>
        private ReinterpolationPathPreview _preview;

        // the real operate object
        private Reinterpolation _reinterpolation;

        public UCReinterpolation()
        {
            // The resource strings set below replace the designer's texts, and the numeric inputs
            // and their labels start hidden to match the checked Same Line mode.
            this.InitializeComponent();

            _previewPointCloud = new SphereCloudPreview();
            _preview = new ReinterpolationPathPreview();
            _reinterpolation = new Reinterpolation(true);

            _radioSameline.Text = AppResources.REINTERPOLATION_SAME_LINE;
            _radioOffset.Text = AppResources.REINTERPOLATION_OFFSET;
            _radioLength.Text = AppResources.REINTERPOLATION_OFFSET + " + " + AppResources.REINTERPOLATION_TRAVELLENGTH;
            _buttonUndo.Text = AppResources.REINTERPOLATION_UNDO;
            _buttonPreview.Text = AppResources.REINTERPOLATION_OPTIMIZE;
            _buttonConfirm.Text = AppResources.Confirm;
            _buttonUndo.Visible = false;

            _labelOffset.Text = AppResources.REINTERPOLATION_OFFSET + "(mm)";
            _labelLength.Text = AppResources.REINTERPOLATION_TRAVELLENGTH + "(mm)";
            _labelOffset.Visible = false;
            _labelLength.Visible = false;
            _nudOffset.Visible = false;
            _nudLength.Visible = false;

            _pictureBox.Image = Resources.ppImages.smoothpath_removeredundency;

            _grpBoxDiagram.Text = AppResources.TXT_ILLUSTRATION;
            _grpBoxDiagram.Collapsed = false;

            this.SizeChanged += UCReinterpolation_SizeChanged;
        }

        /// <summary>
        /// Lays controls out in proportion to the width minus a 12-pixel margin on each side,
        /// chained left to right as radio 50%, label 30% and input 20%. For Width 405, contentWidth
        /// is 381, giving a 190-wide radio, a label at 202 and an input at 316; the buttons get
        /// (381 - 60) / 3 = 107 each, placed at 12, 149 and 286.
        /// </summary>
        void UCReinterpolation_SizeChanged(object sender, EventArgs e)
        {
            int left = 12;
            int contentWidth = Width - 2 * left;

            _radioSameline.Width = (int)(contentWidth * 0.5);
            _radioOffset.Width = (int)(contentWidth * 0.5);
            _radioLength.Width = (int)(contentWidth * 0.5);
            _labelOffset.Width = (int)(contentWidth * 0.3);
            _labelLength.Width = (int)(contentWidth * 0.3);
            _nudOffset.Width = (int)(contentWidth * 0.2);
            _nudLength.Width = (int)(contentWidth * 0.2);

            _radioSameline.Left = left;
            _radioOffset.Left = left;
            _radioLength.Left = left;

            _labelOffset.Left = _radioOffset.Right;
            _labelLength.Left = _radioLength.Right; 
            _nudOffset.Left = _labelOffset.Right;
            _nudLength.Left = _labelLength.Right;

            _grpBoxDiagram.Width = contentWidth;
            _grpBoxDiagram.Left = left;

            // resize buttons
            int buttonDist = 30;
            int buttonWidth = (contentWidth - 2 * buttonDist) / 3;
            _buttonUndo.Size = new Size(buttonWidth, 26);
            _buttonPreview.Size = new Size(buttonWidth, 26);
            _buttonConfirm.Size = new Size(buttonWidth, 26);
            _buttonUndo.Left = left;
            _buttonPreview.Left = _buttonUndo.Right + buttonDist;
            _buttonConfirm.Left = _buttonPreview.Right + buttonDist;
        }

        #region Public

        /// <summary>
        /// Keeps the caller's list as the write target, snapshots its paths into _currentList, and
        /// drops the history and any pending preview; being static, it affects all panels and can
        /// run before any exists.
        /// </summary>
        public static void ResetPath(List<ProgramGroupData> pgDataList)
        {
            _isPathSet = true;

            _history.Clear();
            _actualList = pgDataList;
            _currentList = CopyList(pgDataList);
            _previewList = null;

            Log("sync path to Reinterpolation module, points: {0}", (_actualList == null ? 0 : GetRobotPath(_actualList).Count));
        }

        #endregion

        #region Draw

        private void DrawRobotPath(List<ProgramGroupData> list)
        {
            this._preview.Clear();
            this._preview.Draw(GetRobotPath(list));
            this._preview.Attach();
        }

        #endregion

        #region Helper

        /// <summary>
        /// Concatenates every group's RobotPath in list order, so counts and drawings cover all
        /// groups at once.
        /// </summary>
        private static List<RobotInstructionNode> GetRobotPath(List<ProgramGroupData> pgDataList)
        {
            List<RobotInstructionNode> list = new List<RobotInstructionNode>();
            foreach (ProgramGroupData pgData in pgDataList)
            {
                list.AddRange(pgData.RobotPath);
            }
            return list;
        }

        private static int GetNodeCount(List<ProgramGroupData> pgDataList)
        {
            return GetRobotPath(pgDataList).Count;
        }

        /// <summary>
        /// Builds new group and operation objects that carry over only RobotPath, so later list
        /// edits leave the caller's group objects untouched; no other operation data is copied.
        /// </summary>
        private static List<ProgramGroupData> CopyList(List<ProgramGroupData> list)
        {
            List<ProgramGroupData> dst = new List<ProgramGroupData>();
            foreach (ProgramGroupData pg in list)
            {
                ProgramGroupData tempPathData = new ProgramGroupData();

                foreach (OperationData oper in pg.OperationDataList)
                {
                    OperationData tempOper = new OperationData("");
                    tempOper.RobotPath = oper.RobotPath;

                    tempPathData.Add(tempOper);
                }
                
                dst.Add(tempPathData);
            }
            return dst;
        }

        /// <summary>
        /// Writes each new RobotPath into the caller's operation at the same group and operation
        /// index. newList must therefore have at least as many groups, and each group at least as
        /// many operations, as _actualList. The caller's objects are kept; only their paths change.
        /// </summary>
        private void ApplyResult(List<ProgramGroupData> newList)
        {
            for (int i = 0; i < _actualList.Count; i++)
            {
                ProgramGroupData actualPG = _actualList[i];
                ProgramGroupData newPG = newList[i];

                for (int j = 0; j < actualPG.Count; j++)
                {
                    actualPG[j].RobotPath = newPG[j].RobotPath;
                }
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Restores the newest saved state both as _currentList and into the caller's lists, and
        /// discards any pending preview and its red markers. The logged difference is the number of
        /// points brought back: 80 now and 100 restored logs 20.
        /// </summary>
        private void _buttonUndo_Click(object sender, EventArgs e)
        {
            if (_history.Count > 0)
            {
                _currentList = _history.Pop();
                _previewList = null;
                int oldCount = GetNodeCount(_actualList);
                int newCount = GetNodeCount(_currentList);
                Log("Undo [points: {0}] -> [points: {1}], undo points: {2}", oldCount, newCount, newCount - oldCount);

                ApplyResult(_currentList);
                _previewPointCloud.Clear();
                DrawRobotPath(_actualList);
            }
            else
            {
                Log("Undo: Cann't undo because the history is empty!");
            }
        }

        // preview operation
        private void _buttonOptimize_Click(object sender, EventArgs e)
        {
            // Filtering always starts from _currentList, never from the previous preview, so
            // pressing Preview again with other settings does not compound results.
            if (!_isPathSet || _currentList == null || GetNodeCount(_currentList) == 0)
            {
                Log("Can't optimize, robot path is empty or tool path is not converted");
                return;
            }

            List<RobotInstructionNode> removedList;
            // The result is only held here; nothing reaches the caller's lists until Confirm.
            _previewList = OptimizePath(out removedList);

            // A null result means no mode was checked; nothing is drawn and Confirm will ask for a
            // preview.
            if (_previewList != null && _previewList.Count > 0)
            {
                int oldCount = GetNodeCount(_currentList);
                int newCount = GetNodeCount(_previewList);
                Log("Optimize [points: {0}] -> [points: {1}], removed points: {2}", oldCount, newCount, oldCount - newCount);

                DrawRobotPath(_previewList);
                _previewPointCloud.Clear();
                // removedList holds the dropped nodes of every operation, drawn in red over the
                // previewed path.
                _previewPointCloud.Draw(removedList, Color.Red);
                _previewPointCloud.Attach();
            }
        }

        // update operation
        private void _buttonConfirm_Click(object sender, EventArgs e)
        {
            if (!_isPathSet || _currentList == null || GetNodeCount(_currentList) == 0)
            {
                Log("Can't optimize, the path is not set or path is empty!");
                return;
            }

            // Both branches below consume the preview, so a second Confirm asks for a new one.
            if (_previewList != null && _previewList.Count > 0)
            {
                int oldCount = GetNodeCount(_currentList);
                int newCount = GetNodeCount(_previewList);
                // Equal counts mean the filter removed nothing, so no history entry is pushed and
                // the caller's paths stay as they are.
                if (oldCount == newCount)
                {
                    Log("Confirm: No points will be removed by optimizing");
                }
                else
                {
                    Log("Confirm [points: {0}] -> [points: {1}], removed points: {2}", oldCount, newCount, oldCount - newCount);
                    // Saving the old state before replacing it is what lets Undo restore it; for
                    // 120 points confirmed down to 95, the log reports 25 removed.
                    _history.Push(_currentList);
                    _currentList = _previewList;
                    ApplyResult(_currentList);
                }

                _previewList = null;
            }
            else
            {
                Log("Please preview first!");
            }
        }

        #region Re Interpolation

        /// <summary>
        /// Builds a list with the same group and operation layout as _currentList, passing each
        /// RobotPath through the filter for the checked mode. The three radios share one parent, so
        /// only one branch runs; if none is checked, the result is null.
        /// </summary>
        private List<ProgramGroupData> OptimizePath(out List<RobotInstructionNode> removedList)
        {
            removedList = null;

            if (_currentList == null)
            {
                return null;

            }

            List<ProgramGroupData> dst = null;
            removedList = new List<RobotInstructionNode>();

            if (_radioSameline.Checked)
            {
                dst = new List<ProgramGroupData>();
                foreach (ProgramGroupData pg in _currentList)
                {
                    ProgramGroupData newPG = new ProgramGroupData();
                    foreach (OperationData oper in pg.OperationDataList)
                    {
                        OperationData newoper = new OperationData("");
                        // removedList goes by ref to every call, so removed nodes from all
                        // operations gather in one list.
                        newoper.RobotPath = _reinterpolation.filterSameLine(oper.RobotPath, ref removedList);
                        newPG.Add(newoper);
                    }
                    dst.Add(newPG);
                }
            }
            if (_radioOffset.Checked)
            {
                double offset = (double)_nudOffset.Value;

                dst = new List<ProgramGroupData>();
                foreach (ProgramGroupData pg in _currentList)
                {
                    ProgramGroupData newPG = new ProgramGroupData();
                    foreach (OperationData oper in pg.OperationDataList)
                    {
                        OperationData newoper = new OperationData("");
                        newoper.RobotPath = _reinterpolation.filterInDinstance(oper.RobotPath, offset, ref removedList);
                        newPG.Add(newoper);
                    }
                    dst.Add(newPG);
                }
            }
            if (_radioLength.Checked)
            {
                // Travel-length mode also reads the offset input, which is why both inputs show
                // for it.
                double offset = (double)_nudOffset.Value;
                double travellength = (double)_nudLength.Value;

                dst = new List<ProgramGroupData>();
                foreach (ProgramGroupData pg in _currentList)
                {
                    ProgramGroupData newPG = new ProgramGroupData();
                    foreach (OperationData oper in pg.OperationDataList)
                    {
                        OperationData newoper = new OperationData("");
                        newoper.RobotPath = _reinterpolation.filterTravel(oper.RobotPath, offset, travellength, ref removedList);
                        newPG.Add(newoper);
                    }
                    dst.Add(newPG);
                }
            }
            return dst;
        }

        #endregion

        #endregion

        /// <summary>
        /// Prefixes every message so this module's lines stand out in the log; arguments go through
        /// string.Format, so literal braces in a format must be doubled.
        /// </summary>
        private static void Log(string format, params object[] args)
        {
            RobotStudio.Logger.AddMessage("[Reinterpolation] " + string.Format(format, args));
        }

        #region IToolWindowCtrl Members

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
        }

        /// <summary>
        /// Clears both drawings but keeps the static lists, so reopening resumes with the same
        /// confirmed path and history.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            this._previewPointCloud.Clear();
            this._preview.Clear();
        }

        #endregion

        /// <summary>
        /// Same Line takes no numbers, so both inputs and their labels are hidden.
        /// </summary>
        private void _radioSameline_CheckedChanged(object sender, EventArgs e)
        {
            _labelOffset.Visible = false;
            _labelLength.Visible = false;
            _nudOffset.Visible = false;
            _nudLength.Visible = false;

            _pictureBox.Image = Resources.ppImages.smoothpath_removeredundency;
        }

        private void _radioOffset_CheckedChanged(object sender, EventArgs e)
        {
            _labelOffset.Visible = true;
            _labelLength.Visible = false;
            _nudOffset.Visible = true;
            _nudLength.Visible = false;

            _pictureBox.Image = Resources.ppImages.smoothpath_errorband;
        }

        private void _radioLength_CheckedChanged(object sender, EventArgs e)
        {
            _labelOffset.Visible = true;
            _labelLength.Visible = true;
            _nudOffset.Visible = true;
            _nudLength.Visible = true;

            _pictureBox.Image = Resources.ppImages.smoothpath_errorbandlimitlength;
        }

        /// <summary>
        /// Keeps the buttons 10 pixels below the group box whether it is expanded or collapsed.
        /// </summary>
        private void _grpBoxDiagram_CollapseChanged(CollapsibleGroupBox sender, bool bCollapsed)
        {
            _buttonUndo.Top = sender.Bottom + 10;
            _buttonPreview.Top = sender.Bottom + 10;
            _buttonConfirm.Top = sender.Bottom + 10;
        }
    }
}
