/*
 * Dialog that converts the tool paths of chosen operations into robot paths. The constructor fills
 * one checkable row per operation of every program and copies the current Optimize and CCOptions
 * flags into check boxes. Convert writes those flags back, converts the checked operations in
 * program order through ConvertCalculator, refreshes each row as it goes, and runs angle
 * continuity for programs converted in full. Failures are remembered in _failed for the life of
 * the dialog, so their rows keep showing the failure text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The conversion dialog: lists the operations of the programs to convert with their robot
    /// path status and last results, and the conversion options. Convert turns the tool path of
    /// every checked operation into a robot path, then shows each operation's status and counts.
    /// </summary>
    public class FrmConvertOptimize : Form
    {
        /// <summary>
        /// Shared optimize flags. They change only when Convert is clicked, so closing without
        /// converting leaves them as they were.
        /// </summary>
        private readonly Optimize _optimize;
        private readonly List<ProgramGroup> _programs;
        private readonly ListView _list;
        private readonly CheckBox _chkCircle;
        private readonly CheckBox _chkAngle;
        private readonly CheckBox _chkLargeJoint;
        private readonly CheckBox _chkMotionSpeed;
        private readonly CheckBox _chkTableSpeed;
        private readonly ProgressBar _progress;
        private readonly Button _btnConvert;
        // Operations whose conversion failed in this dialog.
        private readonly HashSet<Operation> _failed = new HashSet<Operation>();

        public FrmConvertOptimize(Optimize optimize, List<ProgramGroup> programs)
        {
            _optimize = optimize;
            _programs = programs;
            // The shared settings object: the motion and table speed boxes start from it, and
            // ConvertChecked writes them back.
            CCOptions options = UICAMConverterSettings.Instance.Options;

            Text = Resources.POP_CONVERT_CAP;
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(760, 440);
            MinimumSize = new Size(600, 380);

            _list = new ListView
            {
                Name = "listOperations",
                Dock = DockStyle.Fill,
                View = View.Details,
                CheckBoxes = true,
                FullRowSelect = true,
                HideSelection = false
            };
            _list.Columns.Add("Program", 170);
            _list.Columns.Add("Operation", 90);
            _list.Columns.Add("Robot path", 110);
            _list.Columns.Add("Targets", 60);
            _list.Columns.Add("Reachable", 70);
            _list.Columns.Add("Out of reach", 80);
            _list.Columns.Add("Joint limit / singularity", 130);
            _list.Columns.Add("Large joint change", 110);

            GroupBox optionBox = new GroupBox { Text = Resources.Optimize, Dock = DockStyle.Bottom, Height = 110 };
            _chkCircle = AddCheck(optionBox, "chkCircle", "Replace circles that are not certain by two linear moves", 12, 20, optimize.CorrectCircleUncertain);
            _chkAngle = AddCheck(optionBox, "chkAngle", "Keep the rotary table angle continuous between operations", 12, 44, optimize.AngleContinuity);
            _chkLargeJoint = AddCheck(optionBox, "chkLargeJoint", "Count large joint changes as unreachable", 12, 68, optimize.LargeJointChangeAsUnreachable);
            _chkMotionSpeed = AddCheck(optionBox, "chkMotionSpeed", "Apply the motion speed (" + options.MotionSpeed.Name + ")", 400, 20, options.IsApplyMotionSpeed);
            _chkTableSpeed = AddCheck(optionBox, "chkTableSpeed", "Apply the rotary table speeds", 400, 44, options.IsApplyRotaryTableSpeed);

            // Laid out at the form's width, so the right-anchored buttons keep their place when docked.
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 40, Width = ClientSize.Width };
            _progress = new ProgressBar { Name = "progress", Location = new Point(8, 10), Size = new Size(500, 20), Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            _btnConvert = new Button { Text = App.Resources.BTN_CONVERT_GROUP_CAP, Name = "btnConvert", Size = new Size(100, 25), Location = new Point(540, 8), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Button close = new Button { Text = App.Resources.Close, Name = "btnClose", Size = new Size(100, 25), Location = new Point(650, 8), Anchor = AnchorStyles.Top | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            // ConvertChecked runs on the UI thread, so the dialog stays busy until every checked
            // operation is done.
            _btnConvert.Click += (s, e) => ConvertChecked();
            bottom.Controls.Add(_progress);
            bottom.Controls.Add(_btnConvert);
            bottom.Controls.Add(close);

            // Docking is laid out starting from the last added control. The button panel takes the
            // bottom edge, the options sit above it, and the list fills the rest, which requires
            // the list to be added first.
            Controls.Add(_list);
            Controls.Add(optionBox);
            Controls.Add(bottom);
            AcceptButton = _btnConvert;
            CancelButton = close;

            foreach (ProgramGroup pg in programs)
            {
                foreach (Operation op in pg.Operationlist)
                {
                    // The eight texts match the eight columns. Tag links the row back to its
                    // operation for UpdateRow, FindItem and ConvertChecked.
                    ListViewItem item = new ListViewItem(new[] { pg.Name, op.Name, "", "", "", "", "", "" }) { Tag = op };
                    // A path the user edited is locked and only converted when checked on purpose.
                    item.Checked = op.Robotpath.Status != NodeStatus.UserEdited;
                    _list.Items.Add(item);
                    UpdateRow(item);
                }
            }
        }

        private static CheckBox AddCheck(Control parent, string name, string text, int x, int y, bool value)
        {
            CheckBox box = new CheckBox { Name = name, Text = text, Location = new Point(x, y), AutoSize = true, Checked = value };
            parent.Controls.Add(box);
            return box;
        }

        private void UpdateRow(ListViewItem item)
        {
            Operation op = (Operation)item.Tag;
            // Index 2 is the Robot path column, where a failure in this dialog takes precedence
            // over the node status.
            item.SubItems[2].Text = _failed.Contains(op) ? App.Resources.IMPORT_CHECK_FAIL : StatusText(op.Robotpath.Status);
            item.SubItems[3].Text = op.GetToolPath().Count.ToString();
            // Without a robot path, the four result columns stay blank.
            bool hasPath = op.GetRobotPath().Count > 0;
            ConfigurationResult result = op.ConvertResult;
            // Solved targets over all robot targets, such as "117 / 120" when three targets are
            // not solved.
            item.SubItems[4].Text = hasPath ? op.CountSolvedTargetNumber() + " / " + op.GetRobotTargets().Count : "";
            item.SubItems[5].Text = hasPath ? result.OutsideReach.ToString() : "";
            item.SubItems[6].Text = hasPath ? result.OutOfRange_Singularity.ToString() : "";
            item.SubItems[7].Text = hasPath ? result.LargeJointChange.ToString() : "";
        }

        private static string StatusText(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.Right:
                    return "Ready";
                case NodeStatus.Wrong:
                    return "Has errors";
                case NodeStatus.OutOfTime:
                    return "Out of date";
                case NodeStatus.UserEdited:
                    return "Locked";
                // Every other status, ToBeCalculated among them, is shown as not converted.
                default:
                    return "Not converted";
            }
        }

        private ListViewItem FindItem(Operation op)
        {
            foreach (ListViewItem item in _list.Items)
            {
                // Tag is typed as object, so == compares references: a row is found only for the
                // same Operation instance, and null is returned when the operation has no row.
                if (item.Tag == op)
                {
                    return item;
                }
            }
            return null;
        }

        private void ConvertChecked()
        {
            // The flags are written before converting because ConvertOperation reads
            // CorrectCircleUncertain and the speed options for every operation.
            _optimize.CorrectCircleUncertain = _chkCircle.Checked;
            _optimize.AngleContinuity = _chkAngle.Checked;
            _optimize.LargeJointChangeAsUnreachable = _chkLargeJoint.Checked;
            CCOptions options = UICAMConverterSettings.Instance.Options;
            options.IsApplyMotionSpeed = _chkMotionSpeed.Checked;
            options.IsApplyRotaryTableSpeed = _chkTableSpeed.Checked;

            int total = 0;
            // The progress range is the total number of tool path points in the checked rows, and
            // Max keeps it at least 1 when that total is 0. For example, checked operations with
            // 50 and 30 points give a range of 80, and the bar stands at 50 after the first one.
            foreach (ListViewItem item in _list.CheckedItems)
            {
                total += ((Operation)item.Tag).GetToolPath().Count;
            }
            _progress.Minimum = 0;
            _progress.Maximum = System.Math.Max(total, 1);
            _progress.Value = 0;
            _btnConvert.Enabled = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (ProgramGroup pg in _programs)
                {
                    // Stays true only if every operation of this program has a row, is checked and
                    // converts without failure.
                    bool all = true;
                    List<Operation> converted = new List<Operation>();
                    foreach (Operation op in pg.Operationlist)
                    {
                        ListViewItem item = FindItem(op);
                        if (item == null || !item.Checked)
                        {
                            all = false;
                            continue;
                        }
                        if (ConvertOperation(op, options))
                        {
                            converted.Add(op);
                        }
                        else
                        {
                            all = false;
                        }
                        // Min keeps Value within the range, because ProgressBar rejects a Value
                        // above Maximum.
                        _progress.Value = System.Math.Min(_progress.Maximum, _progress.Value + op.GetToolPath().Count);
                        UpdateRow(item);
                        // No messages are pumped during the loop, so Update repaints the bar and
                        // the list now rather than after the whole run.
                        _progress.Update();
                        _list.Update();
                    }
                    // Continuity shifts every operation after the first, so it runs only when the
                    // whole program was converted now; otherwise kept paths would be shifted twice.
                    if (all && converted.Count > 0 && _optimize.AngleContinuity && pg.GetToolPath().Count > 0)
                    {
                        AngleContinuityInProgramGroup.AngleContinuity(pg.GetProgramGroupData(), pg.GetConvertSettings()._robotConfigSettings);
                    }
                    // Browser nodes are refreshed only after continuity has run, so they show the
                    // shifted paths; failed and unchecked operations keep their nodes unchanged.
                    foreach (Operation op in converted)
                    {
                        if (MainClass.Browser != null)
                        {
                            MainClass.Browser.UpdateOperationNode(op, true);
                        }
                    }
                }
                // An open, active path editor is refreshed once, after all programs are done.
                RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
                if (root.PathEdit != null && root.PathEdit.Active)
                {
                    root.PathEdit.Update();
                }
            }
            finally
            {
                // Runs even when a conversion throws, so the cursor and the Convert button are
                // always restored.
                Cursor = Cursors.Default;
                _btnConvert.Enabled = true;
            }
        }

        /// <summary>
        /// Converts the operation's tool path with its own settings into its robot path; false when
        /// the conversion failed (the old path is kept).
        /// </summary>
        private bool ConvertOperation(Operation op, CCOptions options)
        {
            PathConvertSettings settings = op.GetConvertSettings();
            ConfigurationResult result = new ConfigurationResult();
            List<RobotInstructionNode> path;
            // A nonzero return means failure: the operation is added to _failed, and its robot
            // path, result and status stay as they were.
            if (ConvertCalculator.ConvertTargetInfo2RobotPathNode(op.GetToolPath(), settings, out path, ref result) != 0)
            {
                _failed.Add(op);
                return false;
            }
            // A later success in the same dialog clears an earlier failure mark.
            _failed.Remove(op);
            if (_optimize.CorrectCircleUncertain)
            {
                MotionOptimize.CorrectCircleUncertain(path);
            }
            op.theOperationData.RobotPath = path;
            op.theOperationData.RobotPathPreviewOutofData = true;
            // Speeds are applied to the path as CorrectCircleUncertain left it.
            options.UpdateSpeed(path, settings);
            op.ConvertResult = result;
            op.Recalculate = false;
            // An empty path leaves nothing to check and is set to ToBeCalculated. Otherwise Right
            // requires every robot target to be solved, for example 120 of 120, while 117 of 120
            // gives Wrong.
            if (path.Count == 0)
            {
                op.Robotpath.Status = NodeStatus.ToBeCalculated;
            }
            else
            {
                op.Robotpath.Status = op.CountSolvedTargetNumber() == op.GetRobotTargets().Count ? NodeStatus.Right : NodeStatus.Wrong;
            }
            return true;
        }
    }
}
