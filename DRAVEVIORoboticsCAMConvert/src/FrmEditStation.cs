/*
 * Lets the user choose the task (and so the robot), tool, work object, rotary table and linear
 * track that conversion uses. UpdateControls takes the PathConvertSettings and selects the stored
 * task. Choosing a task refills the other four lists from that task, preferring the stored names
 * while the task drives the stored robot. SaveAndClose writes the chosen names into the station
 * setting and calls Restore. When any name changed, it clears the cached convert settings of the
 * robot group, every program and every operation.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Edits the station settings used for conversion: the robot (task), the tool, the work
    /// object and the external axes (rotary table, linear track) of the active station. OK writes
    /// them into the PathConvertSettings' station setting; the robot paths are then out of date.
    /// </summary>
    public class FrmEditStation : Form
    {
        /// <summary>
        /// First item in the rotary and track lists, standing for no unit. Because it is a string,
        /// the as-casts in SaveAndClose turn it into null.
        /// </summary>
        private const string kNone = "(None)";
        /// <summary>
        /// Null until UpdateControls runs; FillTaskItems returns early and SaveAndClose cancels
        /// while it is null.
        /// </summary>
        private PathConvertSettings _settings;
        private readonly ComboBox _cmbTask;
        private readonly ComboBox _cmbTool;
        private readonly ComboBox _cmbWobj;
        private readonly ComboBox _cmbRotary;
        private readonly ComboBox _cmbTrack;

        public FrmEditStation()
        {
            Text = Resources.BTN_EDITSTATION_CAP;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 270);

            GroupBox robotBox = new GroupBox { Text = App.Resources.TREENODE_PROP_STATION, Location = new Point(8, 8), Size = new Size(364, 116) };
            _cmbTask = AddCombo(robotBox, "cmbTask", App.Resources.TREENODE_ROBOTGROUP, 22);
            _cmbTool = AddCombo(robotBox, "cmbTool", Resources.TOOLSETUP_ROBOT_TOOL, 52);
            _cmbWobj = AddCombo(robotBox, "cmbWobj", "Work object", 82);
            GroupBox axisBox = new GroupBox { Text = App.Resources.TARGETCONFIG_EXTERNAL_AXIS, Location = new Point(8, 130), Size = new Size(364, 86) };
            _cmbRotary = AddCombo(axisBox, "cmbRotary", "Rotary table", 22);
            _cmbTrack = AddCombo(axisBox, "cmbTrack", "Linear track", 52);
            // Tasks show their robot beside their name.
            _cmbTask.Format += (s, e) =>
            {
                RsTask task = e.ListItem as RsTask;
                if (task != null)
                {
                    // The other lists display through DisplayMember Name. Tasks format their own
                    // text instead: the task name, followed by its robot's name in brackets when
                    // it has one.
                    e.Value = task.Mechanism != null ? task.Name + " (" + task.Mechanism.Name + ")" : task.Name;
                }
            };
            // Every task change rebuilds the tool, work object and axis lists for that task.
            _cmbTask.SelectedIndexChanged += (s, e) => FillTaskItems(_cmbTask.SelectedItem as RsTask);

            Button ok = new Button { Text = App.Resources.OK, Name = "btnOK", Size = new Size(80, 25), Location = new Point(204, 230) };
            Button cancel = new Button { Text = App.Resources.Cancel, Name = "btnCancel", Size = new Size(80, 25), Location = new Point(292, 230), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => SaveAndClose();
            Controls.AddRange(new Control[] { robotBox, axisBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static ComboBox AddCombo(Control parent, string name, string caption, int y)
        {
            parent.Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), Size = new Size(120, 16) });
            // DropDownList accepts only listed items, so SelectedItem is one of the added objects
            // or null.
            ComboBox combo = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(136, y), Size = new Size(216, 21), DisplayMember = "Name" };
            parent.Controls.Add(combo);
            return combo;
        }

        /// <summary>
        /// Shows the station's tasks, tools, work objects and external axis units, with the ones
        /// of the settings selected.
        /// </summary>
        public void UpdateControls(PathConvertSettings settings)
        {
            // Set before a task is selected, because that selection fires FillTaskItems, which
            // returns early while _settings is null.
            _settings = settings;
            StationSetting station = settings._robotConfigSettings;
            _cmbTask.Items.Clear();
            RsTask current = null;
            foreach (RsTask task in StationEntity.GetAllTasks())
            {
                _cmbTask.Items.Add(task);
                // The first task whose robot has the stored RobotName is chosen; if none matches,
                // the station's current task is used.
                if (current == null && task.Mechanism != null && task.Mechanism.Name == station.RobotName)
                {
                    current = task;
                }
            }
            if (current == null)
            {
                current = StationEntity.GetCurrentTask();
            }
            // If that task isn't in the list, for example when it is null, the first task is taken
            // instead; with no tasks, nothing is selected.
            if (_cmbTask.Items.Contains(current))
            {
                _cmbTask.SelectedItem = current;
            }
            else if (_cmbTask.Items.Count > 0)
            {
                _cmbTask.SelectedIndex = 0;
            }
        }

        private void FillTaskItems(RsTask task)
        {
            _cmbTool.Items.Clear();
            _cmbWobj.Items.Clear();
            _cmbRotary.Items.Clear();
            _cmbTrack.Items.Clear();
            if (task == null || _settings == null)
            {
                return;
            }
            StationSetting station = _settings._robotConfigSettings;
            // Stored names apply only when the chosen task drives the stored robot. For another
            // robot, the task's own active tool and work object are preferred, and both axis lists
            // start at none.
            bool sameRobot = task.Mechanism != null && task.Mechanism.Name == station.RobotName;

            foreach (RsToolData tool in StationEntity.GetAllToolData(task))
            {
                _cmbTool.Items.Add(tool);
            }
            Select(_cmbTool, sameRobot ? station.BaseToolingName : null, task.ActiveTool != null ? task.ActiveTool.Name : null);

            foreach (RsWorkObject wobj in StationEntity.GetAllWorkObjects(task))
            {
                _cmbWobj.Items.Add(wobj);
            }
            Select(_cmbWobj, sameRobot ? station.WorkObjectName : null, task.ActiveWorkObject != null ? task.ActiveWorkObject.Name : null);

            _cmbRotary.Items.Add(kNone);
            _cmbTrack.Items.Add(kNone);
            foreach (RsMechanicalUnit unit in StationEntity.GetAllExternalAxisUnits(task))
            {
                // A unit with a prismatic joint moves the robot or the part along a line: a track.
                (App.RAHelper.IsTrack(unit) ? _cmbTrack : _cmbRotary).Items.Add(unit);
            }
            string[] axisNames = sameRobot ? station.ExAxisNameList : null;
            SelectUnit(_cmbRotary, axisNames, StationSetting.kRotaryTable);
            SelectUnit(_cmbTrack, axisNames, StationSetting.kTrack);
        }

        /// <summary>
        /// Selects the item named as in the settings, else the one named as the task's active
        /// one, else the first.
        /// </summary>
        private static void Select(ComboBox combo, string name, string fallbackName)
        {
            foreach (string wanted in new[] { name, fallbackName })
            {
                // A null name skips this loop, so a null stored name goes straight to the
                // fallback. Each item is cast to RsDataDeclaration, so the list must hold only
                // such objects.
                for (int i = 0; wanted != null && i < combo.Items.Count; i++)
                {
                    if (((RsDataDeclaration)combo.Items[i]).Name == wanted)
                    {
                        combo.SelectedIndex = i;
                        return;
                    }
                }
            }
            // An empty list is left with nothing selected (-1).
            combo.SelectedIndex = combo.Items.Count > 0 ? 0 : -1;
        }

        private static void SelectUnit(ComboBox combo, string[] names, int slot)
        {
            // Index 0 is kNone, so a null or too-short name list, or a name that no unit matches,
            // leaves no unit selected; the search starts at 1 for the same reason.
            combo.SelectedIndex = 0;
            string name = names != null && names.Length > slot ? names[slot] : null;
            for (int i = 1; name != null && i < combo.Items.Count; i++)
            {
                if (((RsMechanicalUnit)combo.Items[i]).Mechanism.Name == name)
                {
                    combo.SelectedIndex = i;
                    return;
                }
            }
        }

        private static string Describe(StationSetting station)
        {
            // Joins every name into one string so SaveAndClose can tell whether anything changed;
            // null names join as empty text. For example, a robot, tool, work object and two axis
            // names give five parts separated by |.
            string[] axes = station.ExAxisNameList ?? new string[0];
            return station.RobotName + "|" + station.BaseToolingName + "|" + station.WorkObjectName + "|" + string.Join("|", axes);
        }

        private void SaveAndClose()
        {
            RsTask task = _cmbTask.SelectedItem as RsTask;
            if (task == null || _settings == null)
            {
                // Without a task or settings, nothing is written and the dialog ends with Cancel.
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }
            RsToolData tool = _cmbTool.SelectedItem as RsToolData;
            RsWorkObject wobj = _cmbWobj.SelectedItem as RsWorkObject;
            // kNone is a string, so these casts give null and the corresponding slot is stored as
            // null.
            RsMechanicalUnit rotary = _cmbRotary.SelectedItem as RsMechanicalUnit;
            RsMechanicalUnit track = _cmbTrack.SelectedItem as RsMechanicalUnit;

            StationSetting station = _settings._robotConfigSettings;
            // Taken before any write, so the comparison below sees the old names.
            string before = Describe(station);
            station.RobotName = task.Mechanism.Name;
            station.BaseToolingName = tool != null ? tool.Name : null;
            station.WorkObjectName = wobj != null ? wobj.Name : null;
            // Slots other than kRotaryTable and kTrack stay null; the whole list is replaced
            // rather than merged with the old one.
            string[] axisNames = new string[StationSetting.kExAxisCount];
            axisNames[StationSetting.kRotaryTable] = rotary != null ? rotary.Mechanism.Name : null;
            axisNames[StationSetting.kTrack] = track != null ? track.Mechanism.Name : null;
            station.ExAxisNameList = axisNames;
            // Restore looks the objects up by these names and makes task, tool and work object active.
            station.Restore();

            // Compared after Restore. With no change, the caches and paths are left alone and the
            // dialog still returns OK.
            if (Describe(station) != before)
            {
                RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
                // The cached settings hold the old tool and axes, so they are rebuilt on next use.
                root.EnsureEmptyConvertSettings();
                foreach (ProgramGroup pg in root.Programlist)
                {
                    pg.EnsureEmptyConvertSettings();
                    foreach (Operation op in pg.Operationlist)
                    {
                        op.EnsureEmptyConvertSettings();
                    }
                }
                // Once every cache is cleared, the robot group takes the station's current
                // ExAxisList, then ConvertSettingOut and RobotpathOut are called on it.
                root.UpdateExtAxisData(station.ExAxisList);
                root.ConvertSettingOut();
                root.RobotpathOut();
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
