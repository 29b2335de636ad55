/*
 * Shows one operation of a program as grid rows and turns row selections and menu commands into
 * calls on PathEdit and its Delegate. Update picks the operation and LoadOperation asks the
 * Delegate for its path, work object, tool and lock state, then rebuilds every row. The _loading
 * flag is set while code fills the combo box or the grid, so their change events do not reach
 * PathEdit. A user selection goes to PathEdit.SelectedTargetChanged, redraws CCSelection's target
 * points and reloads whichever editing tool windows are open. Those tool windows are made on first
 * use, forgotten when they close, and removed when this window hides.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// The path editor's "OperationInstructions" tool window: a combo box of the operations of
    /// the program, a grid of the instructions of the chosen operation (name, move type, speed,
    /// position and orientation of the move's end target in the work object, state), the path
    /// player, and a context menu that opens the editing tools (Set Position, tool contact height
    /// and rotation, smooth tool axis) on the selected instructions. Row Tags hold the index of
    /// the row's instruction in RobotPath.
    /// </summary>
    public class UCTargetListView : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// OperationGroup when Update got a negative operationIndex; only then may
        /// UpdateSelectedNode switch to another operation.
        /// </summary>
        public enum ActionObjectType
        {
            OperationGroup,
            Operation
        }

        private const string kCaption = "Operation Instructions";
        /// <summary>
        /// The tool window ids are given to ToolWindowManager.Add when a tool opens and to Remove
        /// in AfterHideToolWindow, so the tools close with this window.
        /// </summary>
        private const string kSetToolContactId = "SetToolContact";
        private const string kRotateToolContactId = "RotateToolContact";

        private readonly ComboBox _operationCombo;
        private readonly Label _lockLabel;
        private readonly DataGridView _grid;
        private readonly UCPathPlayer _player;
        private ToolWindow _toolWindow;
        /// <summary>
        /// Each tool is null until its menu item is first used, and its ViewDidClose sets it back
        /// to null, so ReloadTools reaches only open tools.
        /// </summary>
        private UCSetToolContact _setToolContact;
        private UCRotateToolContact _rotateToolContact;
        private UCSmoothToolAxis _smoothToolAxis;
        // Set while rows or the combo box are filled in code, so their events are not taken as the user's.
        private bool _loading;

        public UCTargetListView()
        {
            // -1 and an empty RobotPath keep CurrentInstructions and the handlers working before
            // any operation is loaded.
            OperationIndex = -1;
            RobotPath = new List<RobotInstructionNode>();
            Caption = kCaption;

            _grid = new DataGridView();
            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            _grid.RowHeadersVisible = false;
            _grid.MultiSelect = true;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.BackgroundColor = SystemColors.Window;
            // Column order fixes the cell indexes used elsewhere: 0 index, 3 speed, 4 to 6
            // position, 7 to 9 rotation, 10 state.
            foreach (string header in new[] { "#", "Name", "Move type", "Speed", "X", "Y", "Z", "RX", "RY", "RZ", "State" })
            {
                int column = _grid.Columns.Add(header, header);
                // Built-in sorting is off, so Grid_ColumnHeaderMouseClick is the only place rows
                // are sorted.
                _grid.Columns[column].SortMode = DataGridViewColumnSortMode.NotSortable;
                _grid.Columns[column].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
            _grid.SelectionChanged += Grid_SelectionChanged;
            _grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            _grid.ContextMenuStrip = CreateContextMenu();

            _operationCombo = new ComboBox();
            _operationCombo.Dock = DockStyle.Top;
            _operationCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _operationCombo.SelectedIndexChanged += OperationCombo_SelectedIndexChanged;

            _lockLabel = new Label();
            _lockLabel.Dock = DockStyle.Top;
            _lockLabel.Text = "Locked: the path was edited by the user.";
            _lockLabel.Visible = false;

            _player = new UCPathPlayer();
            _player.Dock = DockStyle.Bottom;
            _player.ValueChanged += Player_ValueChanged;

            // WinForms docks in reverse order of adding, so the Fill grid, added first, takes the
            // space the combo box and lock label leave at the top and the player leaves at the
            // bottom.
            Controls.Add(_grid);
            Controls.Add(_lockLabel);
            Controls.Add(_operationCombo);
            Controls.Add(_player);
            Size = new Size(420, 500);
        }

        public PathEdit PathEdit { get; set; }

        /// <summary>Caption of the tool window: "Operation Instructions: operation name".</summary>
        public string Caption { get; private set; }

        /// <summary>Name of the program whose operations are listed.</summary>
        public string OperationGroup { get; private set; }

        /// <summary>Index of the shown operation in the program; -1 when none is shown.</summary>
        public int OperationIndex { get; private set; }

        /// <summary>Whether the editor was opened on the whole program or on one operation.</summary>
        public ActionObjectType ActionObject { get; private set; }

        /// <summary>The instructions of the shown operation, in path order.</summary>
        public List<RobotInstructionNode> RobotPath { get; private set; }

        /// <summary>The instructions in the grid's row order.</summary>
        public List<RobotInstructionNode> CurrentInstructions
        {
            get
            {
                List<RobotInstructionNode> nodes = new List<RobotInstructionNode>();
                foreach (DataGridViewRow row in _grid.Rows)
                    nodes.Add(RobotPath[(int)row.Tag]);
                return nodes;
            }
        }

        public DataGridView DataGrid
        {
            get { return _grid; }
        }

        public RsWorkObject WorkObject { get; private set; }

        public RsToolData ToolData { get; private set; }

        public void EnablePlayer(bool enabled)
        {
            // A running player is stopped first, so it does not keep stepping while its controls
            // are disabled.
            if (!enabled && _player.State == PathPlayerState.Running)
                _player.Stop();
            _player.Enabled = enabled;
        }

        /// <summary>
        /// Shows the program's operations (the combo box is filled again when updateComboBox) and
        /// the instructions of operation operationIndex, or of the first one for -1 (the program).
        /// </summary>
        public void Update(string operationGroup, int operationIndex, bool updateComboBox)
        {
            OperationGroup = operationGroup;
            ActionObject = operationIndex < 0 ? ActionObjectType.OperationGroup : ActionObjectType.Operation;
            // With _loading set, filling the combo box and setting its SelectedIndex do not run
            // OperationCombo_SelectedIndexChanged; LoadOperation below loads the operation once.
            _loading = true;
            // An empty combo box is filled even when updateComboBox is false, so the first Update
            // always lists the operations.
            if (updateComboBox || _operationCombo.Items.Count == 0)
            {
                _operationCombo.Items.Clear();
                if (PathEdit != null && PathEdit.Delegate != null)
                {
                    foreach (string name in PathEdit.Delegate.GetOperationNames())
                        _operationCombo.Items.Add(name);
                }
            }
            // Example: operationIndex -1 with five operations gives 0, the first one; with no
            // operations it gives -1 and LoadOperation shows an empty grid.
            int index = operationIndex < 0 ? (_operationCombo.Items.Count > 0 ? 0 : -1) : operationIndex;
            // An index beyond the listed operations leaves the combo box without a selection.
            _operationCombo.SelectedIndex = index < _operationCombo.Items.Count ? index : -1;
            _loading = false;
            LoadOperation(index);
        }

        /// <summary>
        /// Refreshes the rows of the instructions at these RobotPath indexes; null refreshes every
        /// row, and shows the operation again when instructions were added or removed.
        /// </summary>
        public void UpdateListViewItems(List<int> indexes)
        {
            // With null indexes, a row count that differs from RobotPath means instructions were
            // added or removed, so the rows are built again; otherwise rows are refreshed in place
            // and keep their order and selection.
            if (indexes == null && _grid.Rows.Count != RobotPath.Count)
            {
                LoadOperation(OperationIndex);
                return;
            }
            foreach (DataGridViewRow row in _grid.Rows)
            {
                if (indexes == null || indexes.Contains((int)row.Tag))
                    SetRowValues(row);
            }
            // The player gets the current RobotPath list again.
            _player.RobotPath = RobotPath;
        }

        /// <summary>Shows the instructions' speeds again, e.g. after the speed data changed.</summary>
        public void UpdateSpeed()
        {
            // Cell 3 is the Speed column.
            foreach (DataGridViewRow row in _grid.Rows)
                row.Cells[3].Value = SpeedText(RobotPath[(int)row.Tag]);
        }

        /// <summary>Asks the owner again whether the operation's path is locked and shows it.</summary>
        public void UpdateForLockStatus()
        {
            if (OperationIndex < 0 || PathEdit == null || PathEdit.Delegate == null)
                return;
            string name;
            IEnumerable<RobotInstructionNode> path;
            RsTask task;
            RsWorkObject wobj;
            RsToolData tool;
            int supportFlag;
            // locked is passed by ref and starts false; the other out values are not used here.
            bool locked = false;
            PathEdit.Delegate.GetOperationInfo(OperationIndex, out name, out path, out task, out wobj, out tool, out supportFlag, ref locked);
            _lockLabel.Visible = locked;
        }

        /// <summary>
        /// Selects the row of instruction nodeIndex of operation oprIndex (e.g. where a simulation
        /// is); another operation is shown first when the editor is on the whole program.
        /// </summary>
        public void UpdateSelectedNode(int oprIndex, int nodeIndex)
        {
            // Setting the combo box's SelectedIndex runs OperationCombo_SelectedIndexChanged,
            // which loads that operation before the rows are searched below.
            if (oprIndex != OperationIndex)
            {
                if (ActionObject != ActionObjectType.OperationGroup || oprIndex < 0 || oprIndex >= _operationCombo.Items.Count)
                    return;
                _operationCombo.SelectedIndex = oprIndex;
            }
            foreach (DataGridViewRow row in _grid.Rows)
            {
                if ((int)row.Tag != nodeIndex)
                    continue;
                // When the row is already the only selected one, nothing changes, so
                // SelectionChanged does not notify PathEdit again.
                if (row.Selected && _grid.SelectedRows.Count == 1)
                    return;
                // Clearing and selecting raise Grid_SelectionChanged, which passes the new
                // selection on to PathEdit, the view's points and the tools.
                _grid.ClearSelection();
                row.Selected = true;
                _grid.FirstDisplayedScrollingRowIndex = row.Index;
                return;
            }
        }

        /// <summary>Shows the selected instructions again after an edit, in the rows and the open tools.</summary>
        public void UpdateSelectedItems()
        {
            // Only the selected rows are refreshed; other rows keep their values.
            foreach (DataGridViewRow row in _grid.SelectedRows)
                SetRowValues(row);
            ReloadTools();
        }

        /// <summary>The selected instructions in path order.</summary>
        public List<RobotInstructionNode> GetSelectedInstructionsContinuous()
        {
            List<RobotInstructionNode> nodes = new List<RobotInstructionNode>();
            // SelectedIndexes is sorted, so the result is in path order whatever the grid sort or
            // the order rows were clicked in.
            foreach (int index in SelectedIndexes())
                nodes.Add(RobotPath[index]);
            return nodes;
        }

        /// <summary>Whether the selected instructions follow each other in the path without a gap.</summary>
        public bool IsSelectedRowsContinuous()
        {
            // Example: indexes 3, 4, 5 give true; 3, 5 give false at i = 1; none or one selected
            // gives true.
            List<int> indexes = SelectedIndexes();
            for (int i = 1; i < indexes.Count; i++)
            {
                if (indexes[i] != indexes[i - 1] + 1)
                    return false;
            }
            return true;
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            // The tool window is kept so LoadOperation can set its caption when another operation
            // is shown.
            _toolWindow = tw;
            _toolWindow.Caption = Caption;
            PathEdit.ViewDidOpen();
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // Closing stops a running player and removes the three editing tool windows.
            if (_player.State == PathPlayerState.Running)
                _player.Stop();
            ToolWindowManager.Remove(kSetToolContactId);
            ToolWindowManager.Remove(kRotateToolContactId);
            ToolWindowManager.Remove(UCSmoothToolAxis.ID);
            // A closed editor is made anew by the next ShowTargetsView.
            UIEnvironment.Windows.Remove(tw);
            PathEdit.ViewDidClose();
        }

        private void LoadOperation(int index)
        {
            // _loading stays set for the whole reload, so clearing and adding rows does not report
            // selection changes to PathEdit.
            _loading = true;
            OperationIndex = index;
            string name = null;
            IEnumerable<RobotInstructionNode> path = null;
            RsTask task = null;
            RsWorkObject wobj = null;
            RsToolData tool = null;
            int supportFlag;
            bool locked = false;
            // With a negative index or no Delegate the locals stay null, which gives an empty
            // path, no work object and the caption without an operation name.
            if (index >= 0 && PathEdit != null && PathEdit.Delegate != null)
            {
                PathEdit.Delegate.GetOperationInfo(index, out name, out path, out task, out wobj, out tool, out supportFlag, ref locked);
                Part toolPart;
                bool sideMachining;
                double hLimit;
                PathEdit.Delegate.GetToolInfo(index, out toolPart, out sideMachining, out hLimit);
                // Setting the part removes the one before, so the same part is not set again.
                if (PathEdit.ToolPart != toolPart)
                    PathEdit.ToolPart = toolPart;
                PathEdit.ToolHLimit = hLimit;
                // The task is replaced only when the owner gives one; otherwise PathEdit keeps its
                // previous task.
                if (task != null)
                    PathEdit.Task = task;
            }
            // A path that already is a List is kept as that same list object; any other sequence
            // is copied into a new list, and null becomes an empty one.
            RobotPath = path as List<RobotInstructionNode> ?? (path != null ? new List<RobotInstructionNode>(path) : new List<RobotInstructionNode>());
            WorkObject = wobj;
            ToolData = tool;
            _lockLabel.Visible = locked;
            Caption = name != null ? kCaption + ": " + name : kCaption;
            if (_toolWindow != null)
                _toolWindow.Caption = Caption;

            // Rows are rebuilt in path order, which drops any sort made by a header click.
            _grid.Rows.Clear();
            for (int i = 0; i < RobotPath.Count; i++)
            {
                DataGridViewRow row = _grid.Rows[_grid.Rows.Add()];
                row.Tag = i;
                SetRowValues(row);
            }
            // The grid starts with no row selected after a load.
            _grid.ClearSelection();
            // The player is stopped before it gets the new path.
            _player.Stop();
            _player.RobotPath = RobotPath;
            _loading = false;
            // Tools reload after _loading is cleared, for the now empty selection.
            ReloadTools();
        }

        private void SetRowValues(DataGridViewRow row)
        {
            int index = (int)row.Tag;
            RobotInstructionNode node = RobotPath[index];
            List<RobotTarget> targets = node.Targets;
            // The index cell shows the zero-based position in RobotPath.
            row.Cells[0].Value = index;
            row.Cells[1].Value = node.Name;
            row.Cells[2].Value = node.MotionType.ToString();
            row.Cells[3].Value = SpeedText(node);
            string state = "OK";
            // An instruction without targets writes no position cells and keeps the state OK.
            if (targets.Count > 0)
            {
                // The move's end target: Target2 of a circular move, else Target1.
                Matrix4 mat = targets[targets.Count - 1].MatInActiveWobj;
                Vector3 position = mat.Translation;
                // EulerZYX is in radians; its x, y and z are shown in degrees under RX, RY and RZ.
                Vector3 euler = mat.EulerZYX;
                row.Cells[4].Value = Format(position.x);
                row.Cells[5].Value = Format(position.y);
                row.Cells[6].Value = Format(position.z);
                row.Cells[7].Value = Format(Globals.RadToDeg(euler.x));
                row.Cells[8].Value = Format(Globals.RadToDeg(euler.y));
                row.Cells[9].Value = Format(Globals.RadToDeg(euler.z));
                // State shows the ErrorType of the first target with an error; with no error it
                // stays OK.
                foreach (RobotTarget target in targets)
                {
                    if (target.HasError)
                    {
                        state = target.ErrorType.ToString();
                        break;
                    }
                }
            }
            row.Cells[10].Value = state;
        }

        private static string SpeedText(RobotInstructionNode node)
        {
            // The name of the speed data when there is one, otherwise the plain speed number.
            return node.SpeedInfo != null ? node.SpeedInfo.Name : Format(node.Speed);
        }

        private static string Format(double value)
        {
            // Example: 12.34567 gives "12.346" and 5 gives "5", with a decimal point whatever the
            // user's locale.
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        private List<int> SelectedIndexes()
        {
            List<int> indexes = new List<int>();
            foreach (DataGridViewRow row in _grid.SelectedRows)
                indexes.Add((int)row.Tag);
            // Sorting gives path order, as SelectedRows follows neither path nor display order.
            indexes.Sort();
            return indexes;
        }

        private List<RobotTarget> SelectedTargets()
        {
            // Targets of the selected instructions, taken in path order by
            // PathEdit.GetRobotTargets.
            return PathEdit.GetRobotTargets(GetSelectedInstructionsContinuous());
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes made while loading are ignored, as are any before PathEdit is set.
            if (_loading || PathEdit == null)
                return;
            PathEdit.SelectedTargetChanged(GetSelectedInstructionsContinuous());
            // The view's target points are drawn again, so the highlighted ones follow the new
            // selection.
            CCSelection.ActiveSelection.UpdateGraphic();
            ReloadTools();
        }

        // The index column sorts by path order, the speed column by TCP speed (when every
        // instruction has speed data).
        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0)
                _grid.Sort(new SequenceComparer());
            else if (e.ColumnIndex == 3 && RobotPath.TrueForAll(node => node.SpeedInfo != null))
                _grid.Sort(new SpeedInfoComparer(RobotPath));
        }

        private void OperationCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the operation already shown does nothing.
            if (_loading || _operationCombo.SelectedIndex == OperationIndex)
                return;
            // The editor's selection is emptied before the rows of the old operation go away.
            PathEdit.SelectedTargetChanged(new List<RobotInstructionNode>());
            LoadOperation(_operationCombo.SelectedIndex);
        }

        // The player's bar runs over the instruction indexes; the robot jumps to each move's end.
        private void Player_ValueChanged()
        {
            // The player's value is an instruction index; values outside RobotPath are ignored.
            int index = _player.Value;
            if (index < 0 || index >= RobotPath.Count)
                return;
            List<RobotTarget> targets = RobotPath[index].Targets;
            // The robot jumps only when the instruction has targets, and the row is scrolled into
            // view without being selected.
            if (targets.Count > 0)
                PathEdit.JumpTo(targets[targets.Count - 1]);
            foreach (DataGridViewRow row in _grid.Rows)
            {
                // The row is found by its Tag, since a sort can move it away from its path index.
                if ((int)row.Tag == index)
                {
                    _grid.FirstDisplayedScrollingRowIndex = row.Index;
                    break;
                }
            }
        }

        private ContextMenuStrip CreateContextMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // Each item acts on the selection at the moment it is clicked.
            menu.Items.Add(Resources.SetPosition, null, (s, e) => PathEdit.SetPosition(SelectedTargets()));
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Set Tool Contact Height", null, (s, e) => ShowSetToolContact(false));
            menu.Items.Add(Resources.MenuSmoothToolContactHeight, null, (s, e) => ShowSetToolContact(true));
            menu.Items.Add("Set Rotation Around Tool Contact", null, (s, e) => ShowRotateToolContact(false));
            menu.Items.Add(App.Resources.MenuSmoothRotationAroundToolContact, null, (s, e) => ShowRotateToolContact(true));
            menu.Items.Add(App.Resources.MenuSmoothToolAxis, null, (s, e) => ShowSmoothToolAxis());
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Jump To Target", null, (s, e) => JumpToSelected());
            menu.Items.Add("Jump Home", null, (s, e) => PathEdit.JumpHome());
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Insert Copy", null, (s, e) => InsertCopy());
            menu.Items.Add(App.Resources.Delete, null, (s, e) => DeleteSelected());
            return menu;
        }

        private void JumpToSelected()
        {
            List<RobotTarget> targets = SelectedTargets();
            if (targets.Count > 0)
                PathEdit.JumpTo(targets[targets.Count - 1]);
        }

        // Inserts a linear move to a copy of the selected instruction's end target after it; the
        // Set Position tool then moves the new target.
        private void InsertCopy()
        {
            List<int> indexes = SelectedIndexes();
            // Insert Copy works only on exactly one selected instruction.
            if (indexes.Count != 1)
                return;
            RobotInstructionNode node = RobotPath[indexes[0]];
            List<RobotTarget> targets = node.Targets;
            if (targets.Count == 0)
                return;
            // The copy moves linearly to a clone of the end target, with the original's speed and
            // speed data.
            RobotInstructionNode copy = new RobotInstructionNode(MoveType.Linear, targets[targets.Count - 1].Clone(), node.Speed);
            copy.SpeedInfo = node.SpeedInfo;
            copy.Name = node.Name + "_copy";
            // Example: with instruction 4 selected, the copy is inserted at index 5.
            int index = indexes[0] + 1;
            // The editor's selection is emptied before the path changes, so it holds no targets
            // from the old rows.
            PathEdit.SelectedTargetChanged(new List<RobotInstructionNode>());
            PathEdit.AddPoints(index, copy);
            // After the reload, selecting the new row reports it to PathEdit through
            // Grid_SelectionChanged.
            LoadOperation(OperationIndex);
            UpdateSelectedNode(OperationIndex, index);
        }

        private void DeleteSelected()
        {
            // The instructions to delete, in path order; nothing happens when none is selected.
            List<RobotInstructionNode> nodes = GetSelectedInstructionsContinuous();
            if (nodes.Count == 0)
                return;
            PathEdit.SelectedTargetChanged(new List<RobotInstructionNode>());
            PathEdit.DeletePoints(nodes);
            LoadOperation(OperationIndex);
        }

        private void ShowSetToolContact(bool smooth)
        {
            // The tool is made once and reused until it closes, when ViewDidClose clears the
            // field.
            if (_setToolContact == null)
            {
                _setToolContact = new UCSetToolContact();
                _setToolContact.TargetListView = this;
                _setToolContact.PathEdit = PathEdit;
                // Applying this tool calls PathEdit.ApplyHValueSmoothing.
                _setToolContact.OnApply = PathEdit.ApplyHValueSmoothing;
                _setToolContact.ViewDidClose = () => _setToolContact = null;
            }
            // The mode and caption are set on each call, so a reused tool shows the mode of the
            // item clicked.
            _setToolContact.SmoothMode = smooth;
            _setToolContact.Caption = smooth ? Resources.MenuSmoothToolContactHeight : "Set Tool Contact Height";
            ToolWindowManager.Add(kSetToolContactId, _setToolContact.Caption, _setToolContact, DockStyle.Right, PathEdit.RIBBON_TAB_ID_POWER_PAC);
            // The tool loads the current selection after it is shown.
            _setToolContact.ReloadData();
        }

        private void ShowRotateToolContact(bool smooth)
        {
            if (_rotateToolContact == null)
            {
                _rotateToolContact = new UCRotateToolContact();
                _rotateToolContact.TargetListView = this;
                _rotateToolContact.PathEdit = PathEdit;
                _rotateToolContact.ViewDidClose = () => _rotateToolContact = null;
            }
            // As with the contact height tool, mode and caption follow the item clicked each time.
            _rotateToolContact.SmoothMode = smooth;
            _rotateToolContact.Caption = smooth ? App.Resources.MenuSmoothRotationAroundToolContact : "Set Rotation Around Tool Contact";
            ToolWindowManager.Add(kRotateToolContactId, _rotateToolContact.Caption, _rotateToolContact, DockStyle.Right, PathEdit.RIBBON_TAB_ID_POWER_PAC);
            _rotateToolContact.ReloadData();
        }

        private void ShowSmoothToolAxis()
        {
            if (_smoothToolAxis == null)
            {
                _smoothToolAxis = new UCSmoothToolAxis();
                _smoothToolAxis.TargetListView = this;
                _smoothToolAxis.PathEdit = PathEdit;
                _smoothToolAxis.ViewDidClose = () => _smoothToolAxis = null;
            }
            // The smooth tool axis tool has one fixed caption and no mode.
            ToolWindowManager.Add(UCSmoothToolAxis.ID, UCSmoothToolAxis.CAPTION, _smoothToolAxis, DockStyle.Right, PathEdit.RIBBON_TAB_ID_POWER_PAC);
            _smoothToolAxis.ReloadData();
        }

        // The open tools follow the selection.
        private void ReloadTools()
        {
            if (_setToolContact != null)
                _setToolContact.ReloadData();
            if (_rotateToolContact != null)
                _rotateToolContact.ReloadData();
            if (_smoothToolAxis != null)
                _smoothToolAxis.ReloadData();
        }
    }
}
