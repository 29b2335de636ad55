/*
 * Collects touched points for one new calibration and turns them into a CCCalibration added to the
 * collection. The constructor fixes the kind for the editor's life, sets the labels, proposes a
 * free name and fills the tool and work object lists from the active task; BeforeShowToolWindow
 * refills them each time the window is shown. Record appends a point from
 * CCCalibrationPoint.Record, Remove drops one, and each change reruns UpdatePointList, which
 * enables Create once three points exist. Create checks the name and selections, lets Compute
 * solve the frame, adds the calibration, resets the points and refreshes the explorer if one
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// Tool window content that creates a calibration: pick the tool and work object of the
    /// active task, jog the robot to each point and record it, then Create computes the frame and
    /// adds the calibration to the collection.
    /// When the robot holds the tool, its TCP touches the points of the (fixed) work object;
    /// when the robot holds the work object, its origin touches the points of the fixed tool.
    /// </summary>
    public class CreateCalibEditor : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Collection that Create adds to. It may be null, which Create reports in the status line.
        /// </summary>
        private readonly CCCalibrationCollection _collection;
        /// <summary>
        /// True when the robot holds the work object and the tool is fixed. It decides which combo
        /// lists what, which selection Record needs and which combo change clears the points.
        /// </summary>
        private readonly bool _robotHoldWobj;
        /// <summary>
        /// Points in touch order: index 0 is the origin, 1 the X axis point, and later ones XY
        /// plane points, as PointRole labels them.
        /// </summary>
        private readonly List<CCCalibrationPoint> _points = new List<CCCalibrationPoint>();

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _table;
        private Label _labelKind;
        private Label _labelName;
        private TextBox _textName;
        private Label _labelTool;
        private ComboBox _comboTool;
        private Label _labelWobj;
        private ComboBox _comboWobj;
        private GroupBox _groupPoints;
        private ListView _listPoints;
        private Label _labelHint;
        private FlowLayoutPanel _panelPointButtons;
        private Button _buttonRecord;
        private Button _buttonRemove;
        private Button _buttonCreate;
        private Label _labelStatus;

        public CreateCalibEditor(CCCalibrationCollection collection, bool robotHoldWobj)
        {
            _collection = collection;
            _robotHoldWobj = robotHoldWobj;
            InitializeComponent();
            _labelKind.Text = robotHoldWobj
                ? "Robot holds the work object: touch the fixed tool's origin, a point on its X axis and points in its XY plane with the work object's origin."
                : "Robot holds the tool: touch the work object's origin, a point on its X axis and points in its XY plane with the tool's TCP.";
            _labelTool.Text = robotHoldWobj ? "Fixed tool:" : "Robot tool:";
            _labelWobj.Text = robotHoldWobj ? "Robot work object:" : "Work object:";
            // Without a collection the name box starts empty.
            _textName.Text = collection != null ? collection.GetNewName() : string.Empty;
            FillLists();
            UpdatePointList();
        }

        public void BeforeShowToolWindow(ToolWindow tw)
        {
            // Refilling on every show picks up tools and work objects added to the task meanwhile,
            // and keeps the selections by name.
            FillLists();
        }

        public void AfterHideToolWindow(ToolWindow tw)
        {
        }

        private static RsTask ActiveTask
        {
            get { return Station.ActiveStation != null ? Station.ActiveStation.ActiveTask : null; }
        }

        private RsToolData SelectedTool
        {
            get { return _comboTool.SelectedItem as RsToolData; }
        }

        private RsWorkObject SelectedWobj
        {
            get { return _comboWobj.SelectedItem as RsWorkObject; }
        }

        /// <summary>
        /// Lists the active task's tools and work objects that fit the kind: the robot holds the
        /// tool and not the work object, or the other way round. wobj0 (the world) is left out.
        /// The selection is kept by name when still listed.
        /// </summary>
        private void FillLists()
        {
            // The names are saved first because clearing the combos drops their selections.
            string tool = SelectedTool != null ? SelectedTool.Name : null;
            string wobj = SelectedWobj != null ? SelectedWobj.Name : null;
            _comboTool.Items.Clear();
            _comboWobj.Items.Clear();
            RsTask task = ActiveTask;
            if (task == null)
            {
                ShowStatus("There is no active task in the station.", true);
                // Both lists stay empty here.
                return;
            }
            foreach (RsDataDeclaration item in task.DataDeclarations)
            {
                RsToolData toolData = item as RsToolData;
                // A tool is listed when its RobotHold differs from _robotHoldWobj: robot-held
                // tools when the robot holds the tool, fixed tools when it holds the work object.
                if (toolData != null && toolData.RobotHold != _robotHoldWobj)
                {
                    _comboTool.Items.Add(toolData);
                }
                RsWorkObject wobjData = item as RsWorkObject;
                // Work objects match the kind the other way round: robot-held only when the robot
                // holds the work object.
                if (wobjData != null && wobjData.RobotHold == _robotHoldWobj && !string.Equals(wobjData.Name, "wobj0", StringComparison.OrdinalIgnoreCase))
                {
                    _comboWobj.Items.Add(wobjData);
                }
            }
            // Without an earlier selection, the task's active tool and work object are preferred.
            SelectByName(_comboTool, tool ?? (task.ActiveTool != null ? task.ActiveTool.Name : null));
            SelectByName(_comboWobj, wobj ?? (task.ActiveWorkObject != null ? task.ActiveWorkObject.Name : null));
        }

        /// <summary>
        /// Selects the first item whose ToString equals name, else the first item; an empty combo
        /// is left with no selection.
        /// </summary>
        private static void SelectByName(ComboBox combo, string name)
        {
            foreach (object item in combo.Items)
            {
                if (item.ToString() == name)
                {
                    combo.SelectedItem = item;
                    return;
                }
            }
            if (combo.Items.Count > 0)
            {
                combo.SelectedIndex = 0;
            }
        }

        private void UpdatePointList()
        {
            _listPoints.BeginUpdate();
            _listPoints.Items.Clear();
            for (int i = 0; i < _points.Count; i++)
            {
                double[] p = _points[i].Position;
                ListViewItem item = new ListViewItem((i + 1).ToString(CultureInfo.InvariantCulture));
                item.SubItems.Add(PointRole(i));
                // Positions are multiplied by 1000 for the millimetre columns; 0.1234 shows as
                // 123.40.
                item.SubItems.Add((p[0] * 1000).ToString("0.00", CultureInfo.InvariantCulture));
                item.SubItems.Add((p[1] * 1000).ToString("0.00", CultureInfo.InvariantCulture));
                item.SubItems.Add((p[2] * 1000).ToString("0.00", CultureInfo.InvariantCulture));
                _listPoints.Items.Add(item);
            }
            _listPoints.EndUpdate();
            // The hint names the role of the next point: with two points recorded, PointRole(2)
            // asks for an XY plane point.
            _labelHint.Text = "Next: touch " + (_robotHoldWobj ? "the fixed tool's " : "the work object's ") + PointRole(_points.Count)
                + (_robotHoldWobj ? " with the work object's origin" : " with the tool's TCP") + ", then Record.";
            _buttonRemove.Enabled = _points.Count > 0;
            // Create needs at least the origin, the X axis point and one XY plane point; Compute
            // may still refuse them.
            _buttonCreate.Enabled = _points.Count >= 3;
        }

        private static string PointRole(int index)
        {
            // Every index from 2 on is an XY plane point.
            switch (index)
            {
                case 0: return "origin";
                case 1: return "point on the X axis";
                default: return "point in the XY plane (Y > 0)";
            }
        }

        private void ShowStatus(string text, bool error)
        {
            _labelStatus.ForeColor = error ? Color.Red : SystemColors.ControlText;
            _labelStatus.Text = text;
        }

        // A point recorded with another pointer (the robot's tool or work object) does not fit:
        // choosing another one drops the points.
        private void Pointer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Both combos share this handler, and only the pointer the robot holds counts. With
            // _robotHoldWobj false, a new work object keeps the points but a new tool clears them.
            // SelectionChangeCommitted is raised only by user choices.
            if (sender == (_robotHoldWobj ? _comboWobj : _comboTool) && _points.Count > 0)
            {
                _points.Clear();
                UpdatePointList();
                ShowStatus("The points were cleared: they were recorded with another " + (_robotHoldWobj ? "work object." : "tool."), false);
            }
        }

        private void _buttonRecord_Click(object sender, EventArgs e)
        {
            RsTask task = ActiveTask;
            // Recording needs a mechanism in the active task.
            if (task == null || task.Mechanism == null)
            {
                ShowStatus("The active task has no robot.", true);
                return;
            }
            // Only the robot-held pointer is required to record; the fixed one is checked at
            // Create.
            if (_robotHoldWobj ? SelectedWobj == null : SelectedTool == null)
            {
                ShowStatus(_robotHoldWobj ? "Select the work object the robot holds." : "Select the tool the robot holds.", true);
                return;
            }
            CCCalibrationPoint point = CCCalibrationPoint.Record(task, _robotHoldWobj, SelectedTool, SelectedWobj);
            _points.Add(point);
            UpdatePointList();
            ShowStatus("Point " + _points.Count + " recorded.", false);
        }

        private void _buttonRemove_Click(object sender, EventArgs e)
        {
            // The selected point, else the last one.
            int index = _listPoints.SelectedIndices.Count > 0 ? _listPoints.SelectedIndices[0] : _points.Count - 1;
            // The range check also covers an empty list, where the fallback index is -1.
            if (index >= 0 && index < _points.Count)
            {
                _points.RemoveAt(index);
                UpdatePointList();
                ShowStatus("Point " + (index + 1) + " removed.", false);
            }
        }

        private void _buttonCreate_Click(object sender, EventArgs e)
        {
            string name = _textName.Text.Trim();
            if (_collection == null)
            {
                ShowStatus("There is no calibration list to add to.", true);
                return;
            }
            // The name must be non-empty and not already used; a calibration returned by Find
            // means a clash.
            if (name.Length == 0 || _collection.Find(name) != null)
            {
                ShowStatus(name.Length == 0 ? "Enter a name." : "A calibration named " + name + " exists already.", true);
                return;
            }
            // Both selections are needed here, though Record checks only the held one.
            if (SelectedTool == null || SelectedWobj == null)
            {
                ShowStatus("Select a tool and a work object.", true);
                return;
            }
            CCCalibration calibration = new CCCalibration(name, _robotHoldWobj, SelectedTool, SelectedWobj);
            // The points are added in recorded order, so index 0 stays the origin.
            calibration.Points.AddRange(_points);
            string message;
            // On failure the calibration is dropped and the points kept, so points can be added or
            // removed and Create tried again.
            if (!calibration.Compute(out message))
            {
                ShowStatus(message, true);
                return;
            }
            _collection.Calibrations.Add(calibration);
            // Describe returns several lines; they are joined with semicolons for a one-line log
            // message.
            Logger.AddMessage("Calibration " + name + " created. " + TreeNodeCalibration.Describe(calibration).Replace(Environment.NewLine, "; "));

            // Reset for the next calibration: the points are cleared and a fresh name is proposed.
            _points.Clear();
            _textName.Text = _collection.GetNewName();
            UpdatePointList();
            ShowStatus("Calibration " + name + " created.", false);

            // Checking IsCreated avoids making an explorer only to refresh it.
            if (CalibrationExplorer.IsCreated)
            {
                CalibrationExplorer.Instance.UpdateTreeView();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._table = new System.Windows.Forms.TableLayoutPanel();
            this._labelKind = new System.Windows.Forms.Label();
            this._labelName = new System.Windows.Forms.Label();
            this._textName = new System.Windows.Forms.TextBox();
            this._labelTool = new System.Windows.Forms.Label();
            this._comboTool = new System.Windows.Forms.ComboBox();
            this._labelWobj = new System.Windows.Forms.Label();
            this._comboWobj = new System.Windows.Forms.ComboBox();
            this._groupPoints = new System.Windows.Forms.GroupBox();
            this._listPoints = new System.Windows.Forms.ListView();
            this._labelHint = new System.Windows.Forms.Label();
            this._panelPointButtons = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonRecord = new System.Windows.Forms.Button();
            this._buttonRemove = new System.Windows.Forms.Button();
            this._buttonCreate = new System.Windows.Forms.Button();
            this._labelStatus = new System.Windows.Forms.Label();
            this._table.SuspendLayout();
            this._groupPoints.SuspendLayout();
            this._panelPointButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // _table
            //
            this._table.ColumnCount = 2;
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.Controls.Add(this._labelKind, 0, 0);
            this._table.SetColumnSpan(this._labelKind, 2);
            this._table.Controls.Add(this._labelName, 0, 1);
            this._table.Controls.Add(this._textName, 1, 1);
            this._table.Controls.Add(this._labelTool, 0, 2);
            this._table.Controls.Add(this._comboTool, 1, 2);
            this._table.Controls.Add(this._labelWobj, 0, 3);
            this._table.Controls.Add(this._comboWobj, 1, 3);
            this._table.Controls.Add(this._groupPoints, 0, 4);
            this._table.SetColumnSpan(this._groupPoints, 2);
            this._table.Controls.Add(this._buttonCreate, 1, 5);
            this._table.Controls.Add(this._labelStatus, 0, 6);
            this._table.SetColumnSpan(this._labelStatus, 2);
            this._table.Dock = System.Windows.Forms.DockStyle.Fill;
            this._table.Name = "_table";
            this._table.RowCount = 7;
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.TabIndex = 0;
            //
            // _labelKind
            //
            this._labelKind.AutoSize = true;
            this._labelKind.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelKind.MaximumSize = new System.Drawing.Size(260, 0);
            this._labelKind.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this._labelKind.Name = "_labelKind";
            //
            // _labelName
            //
            this._labelName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._labelName.AutoSize = true;
            this._labelName.Name = "_labelName";
            this._labelName.Text = "Name:";
            //
            // _textName
            //
            this._textName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textName.Name = "_textName";
            this._textName.TabIndex = 1;
            //
            // _labelTool
            //
            this._labelTool.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._labelTool.AutoSize = true;
            this._labelTool.Name = "_labelTool";
            //
            // _comboTool
            //
            this._comboTool.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboTool.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboTool.Name = "_comboTool";
            this._comboTool.TabIndex = 2;
            //
            // _labelWobj
            //
            this._labelWobj.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._labelWobj.AutoSize = true;
            this._labelWobj.Name = "_labelWobj";
            //
            // _comboWobj
            //
            this._comboWobj.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboWobj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboWobj.Name = "_comboWobj";
            this._comboWobj.TabIndex = 3;
            //
            // _groupPoints
            //
            this._groupPoints.Controls.Add(this._listPoints);
            this._groupPoints.Controls.Add(this._labelHint);
            this._groupPoints.Controls.Add(this._panelPointButtons);
            this._groupPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupPoints.MinimumSize = new System.Drawing.Size(0, 180);
            this._groupPoints.Name = "_groupPoints";
            this._groupPoints.TabIndex = 4;
            this._groupPoints.TabStop = false;
            this._groupPoints.Text = "Points";
            //
            // _listPoints
            //
            this._listPoints.Columns.Add("#", 24);
            this._listPoints.Columns.Add("Point", 90);
            this._listPoints.Columns.Add("X (mm)", 56);
            this._listPoints.Columns.Add("Y (mm)", 56);
            this._listPoints.Columns.Add("Z (mm)", 56);
            this._listPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listPoints.FullRowSelect = true;
            this._listPoints.HideSelection = false;
            this._listPoints.MultiSelect = false;
            this._listPoints.Name = "_listPoints";
            this._listPoints.TabIndex = 0;
            this._listPoints.View = System.Windows.Forms.View.Details;
            //
            // _labelHint
            //
            this._labelHint.AutoSize = true;
            this._labelHint.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._labelHint.MaximumSize = new System.Drawing.Size(260, 0);
            this._labelHint.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this._labelHint.Name = "_labelHint";
            //
            // _panelPointButtons
            //
            this._panelPointButtons.AutoSize = true;
            this._panelPointButtons.Controls.Add(this._buttonRecord);
            this._panelPointButtons.Controls.Add(this._buttonRemove);
            this._panelPointButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelPointButtons.Name = "_panelPointButtons";
            //
            // _buttonRecord
            //
            this._buttonRecord.Name = "_buttonRecord";
            this._buttonRecord.Size = new System.Drawing.Size(90, 23);
            this._buttonRecord.TabIndex = 1;
            this._buttonRecord.Text = "Record";
            this._buttonRecord.UseVisualStyleBackColor = true;
            this._buttonRecord.Click += new System.EventHandler(this._buttonRecord_Click);
            //
            // _buttonRemove
            //
            this._buttonRemove.Name = "_buttonRemove";
            this._buttonRemove.Size = new System.Drawing.Size(90, 23);
            this._buttonRemove.TabIndex = 2;
            this._buttonRemove.Text = "Remove";
            this._buttonRemove.UseVisualStyleBackColor = true;
            this._buttonRemove.Click += new System.EventHandler(this._buttonRemove_Click);
            //
            // _buttonCreate
            //
            this._buttonCreate.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._buttonCreate.Name = "_buttonCreate";
            this._buttonCreate.Size = new System.Drawing.Size(90, 23);
            this._buttonCreate.TabIndex = 5;
            this._buttonCreate.Text = "Create";
            this._buttonCreate.UseVisualStyleBackColor = true;
            this._buttonCreate.Click += new System.EventHandler(this._buttonCreate_Click);
            //
            // _labelStatus
            //
            this._labelStatus.AutoSize = true;
            this._labelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelStatus.MaximumSize = new System.Drawing.Size(260, 0);
            this._labelStatus.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this._labelStatus.Name = "_labelStatus";
            //
            // CreateCalibEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._table);
            this.Name = "CreateCalibEditor";
            this.Size = new System.Drawing.Size(280, 460);
            this._comboTool.SelectionChangeCommitted += new System.EventHandler(this.Pointer_SelectionChangeCommitted);
            this._comboWobj.SelectionChangeCommitted += new System.EventHandler(this.Pointer_SelectionChangeCommitted);
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            this._groupPoints.ResumeLayout(false);
            this._groupPoints.PerformLayout();
            this._panelPointButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
