/*
 * Lets the user map each CAM tool tag to a robot tool in the station, shows that tool's diameter,
 * and edits a tool radius compensation (TRC) offset per tag. Each time the control becomes
 * visible, InitToolList syncs the shared ToolSetup with the robot group data and rebuilds one
 * table row per mapping. Editing a combo box or an offset clears the cached preview path. Preview
 * swaps in a temporary mapping list, computes a compensated path and draws the original path in
 * blue and the compensated path in orange. Confirm stores the mappings and, when TRC is checked,
 * applies compensation to the robot group's path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using Resources = DRAVEVIO.Robotics.Process.App.Resources;

namespace DRAVEVIO.Robotics.CAMConvert {
    public partial class UCToolSetup : UserControl, IToolWindowCtrl {
        #region Member
        /// <summary>
        /// Preview drawing; it is cleared before each redraw and when the tool window hides.
        /// </summary>
        ToolPathPreview _preview = new ToolPathPreview();
        /// <summary>
        /// Row height used only when the table has no row style at all; otherwise the designer's
        /// header row style is kept.
        /// </summary>
        const int HEADER_HEIGHT = 34;
        /// <summary>
        /// Height of each mapping row; the table grows by this amount per row, e.g. a 44 px header
        /// plus 3 rows gives 134 px.
        /// </summary>
        const int ITEM_HEIGHT = 30;
        //the tool setup class to do all the work
        ToolSetup _toolSetup;
        /// <summary>
        /// Compensated path from the last preview. It is nulled whenever a combo or offset changes
        /// or a new preview starts, so Confirm reuses it only for unchanged inputs.
        /// </summary>
        List<TargetInfo>_previewPath;
        #endregion

        #region Constructor
        public UCToolSetup() {
            InitializeComponent();
            // Replaces the designer texts with resource strings.
            BuildControls();
            // Kept in step with the checkbox afterwards by _TRCCheckbox_CheckedChanged.
            _previewButton.Enabled = _TRCCheckbox.Checked;
            // DoubleBuffered is a protected Control property, so it is set through reflection to
            // reduce flicker while rows are rebuilt.
            Type controlType = tableLayoutPanel1.GetType().BaseType;
            System.Reflection.PropertyInfo flagsProperty = controlType.GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            flagsProperty.SetValue(this.tableLayoutPanel1, true, null);
        }
        #endregion
        #region UI

        private void BuildControls() {
            _confirmButton.Text = Resources.Confirm;
            groupBox1.Text = Resources.TOOLSETUP_GROUP;
            label5.Text = Resources.TOOLSETUP_INFO3;
            _previewButton.Text = Resources.TOOLSETUP_PREVIEW_TRC;
            _TRCDescLabel.Text = Resources.TOOLSETUP_INFO1 + "\n " + Resources.TOOLSETUP_INFO2;
            _TRCCheckbox.Text = Resources.TOOLSETUP_ACTIVE_TOOL;
            label4.Text = Resources.TOOLSETUP_TOOL_RADIUS;
            label3.Text = Resources.TOOLSETUP_ROBOT_TOOL_DIAMETER;
            label2.Text = Resources.TOOLSETUP_ROBOT_TOOL;
            label1.Text = Resources.TOOLSETUP_TOOL_NUMBER;
        }

        /// <summary>
        /// init tool list in robot tool setup window
        /// </summary>
        private void InitToolList() {
            // ToolSetup is shared through the singleton and must be synced with the current robot
            // group data before its mapping list is read.
            _toolSetup = CAMConvertMainDatas.Instance.ToolSetup;
            _toolSetup.SyncWithRobotGroupData(CAMConvertMainDatas.Instance.RobotGroupRoot.RgData);
            //get tool dat list
            List<RsToolData>toolList=_toolSetup.GetRsToolDataListInStation();

            // Layout stays suspended while rows are rebuilt; each early return below resumes both
            // levels.
            this.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.ColumnCount = 4;
            // Keeps only the first four children, which are the designer's header labels, and
            // drops the rows from a previous visit.
            for (int i = tableLayoutPanel1.Controls.Count - 1; i >= tableLayoutPanel1.ColumnCount; i--) {
                tableLayoutPanel1.Controls.RemoveAt(i);
            }
            // Leaves exactly one row style for the header: one is added if none exists, and any
            // extras are removed.
            if (tableLayoutPanel1.RowStyles.Count == 0) {
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, HEADER_HEIGHT));
            } else if (tableLayoutPanel1.RowStyles.Count > 1) {
                for (int i = tableLayoutPanel1.RowStyles.Count - 1; i > 0; i--) {
                    tableLayoutPanel1.RowStyles.RemoveAt(i);
                }
            }
            // Resets the height to the header row; each mapping row below adds ITEM_HEIGHT.
            tableLayoutPanel1.Height =(int)tableLayoutPanel1.RowStyles[0].Height;
            tableLayoutPanel1.RowCount = 1 + _toolSetup.ToolMappingList.Count;
            if (_toolSetup.ToolMappingList.Count == 0) {
                Log("There's none tool tags, please check CNC code!");
                tableLayoutPanel1.ResumeLayout();
                this.ResumeLayout();
                return;
            }
            if (toolList.Count == 0) {
                Log("There's none robot tool in station!");
                tableLayoutPanel1.ResumeLayout();
                this.ResumeLayout();
                return;
            }
            ToolMapping errMapping;
            // On failure the resource text is shown with the failing mapping's tool data name as
            // the message box caption.
            if (!_toolSetup.Validate(out errMapping)) {
               MessageBox.Show(Resources.TOOLSETUP_TOOLDATA_NULL,errMapping.ToolDataName);
                tableLayoutPanel1.ResumeLayout();
                this.ResumeLayout();
                return;
            }
            // Names are kept in station order, so a combo's SelectedIndex is also an index into
            // GetRsToolDataListInStation, which BuildTRCDataList and
            // toolCombo_SelectedIndexChanged rely on.
            string[] toolDataNameList = new string[toolList.Count];
            for (int i = 0; i < toolList.Count; i++) {
                toolDataNameList[i] = toolList[i].DisplayName;
            }

            for (int i = 0; i < _toolSetup.ToolMappingList.Count; i++) {
                ToolMapping toolMapping=_toolSetup.ToolMappingList[i];
                int rowIndex = i + 1;
                //add cam tool
                Label camToolLabel = new Label();
                camToolLabel.Text = toolMapping.ToolTag;
                //combo box
                ComboBox toolCombo = new ComboBox();
                // The tag holds the mapping index; the selection handler adds 1 to find the table
                // row.
                toolCombo.Tag = i;
                toolCombo.Items.AddRange(toolDataNameList);
                // The handler is attached before the selection is set below, so the initial
                // selection fills this row's diameter label.
                toolCombo.SelectedIndexChanged += new EventHandler(toolCombo_SelectedIndexChanged);
                //empty label
                Label emptyLabel = new Label();
                // This column-2 cell later shows the selected tool's diameter.
                emptyLabel.Text = string.Empty;
                //text box
                TextBox offsetTextBox = new TextBox();
                offsetTextBox.Text = Convert.ToString(toolMapping.Offset);
                // Any offset edit makes the cached preview path stale.
                offsetTextBox.TextChanged += delegate { _previewPath = null; };
                //add a new row
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, ITEM_HEIGHT));
                tableLayoutPanel1.Height += ITEM_HEIGHT;

                tableLayoutPanel1.Controls.Add(camToolLabel, 0, rowIndex);
                // Each new control is placed under the control in the same column of the previous
                // row, offset by that row's height. This needs the row above to hold a control in
                // every column.
                camToolLabel.SetBounds(
                    tableLayoutPanel1.GetControlFromPosition(0, rowIndex - 1).Bounds.X,
                    tableLayoutPanel1.GetControlFromPosition(0, rowIndex - 1).Bounds.Y + (int)tableLayoutPanel1.RowStyles[rowIndex - 1].Height,
                    camToolLabel.Bounds.Width,
                    camToolLabel.Bounds.Height);

                tableLayoutPanel1.Controls.Add(toolCombo, 1, rowIndex);
                toolCombo.SetBounds(
                    tableLayoutPanel1.GetControlFromPosition(1, rowIndex - 1).Bounds.X,
                    tableLayoutPanel1.GetControlFromPosition(1, rowIndex - 1).Bounds.Y + (int)tableLayoutPanel1.RowStyles[rowIndex - 1].Height,
                    toolCombo.Bounds.Width,
                    toolCombo.Bounds.Height);

                tableLayoutPanel1.Controls.Add(emptyLabel, 2, rowIndex);
                emptyLabel.SetBounds(
                    tableLayoutPanel1.GetControlFromPosition(2, rowIndex - 1).Bounds.X,
                    tableLayoutPanel1.GetControlFromPosition(2, rowIndex - 1).Bounds.Y + (int)tableLayoutPanel1.RowStyles[rowIndex - 1].Height,
                    emptyLabel.Bounds.Width,
                    emptyLabel.Bounds.Height);

                tableLayoutPanel1.Controls.Add(offsetTextBox, 3, rowIndex);
                offsetTextBox.SetBounds(
                    tableLayoutPanel1.GetControlFromPosition(3, rowIndex - 1).Bounds.X,
                    tableLayoutPanel1.GetControlFromPosition(3, rowIndex - 1).Bounds.Y + (int)tableLayoutPanel1.RowStyles[rowIndex - 1].Height,
                    offsetTextBox.Bounds.Width,
                    offsetTextBox.Bounds.Height);
                //select item in combo box
                toolCombo.SelectedIndex = 0;
                for (int j = 0; j < toolDataNameList.Length; j++) {
                    if (toolDataNameList[j].Equals(toolMapping.ToolDataName)) {
                        toolCombo.SelectedIndex = j;
                        break;
                    }
                }
            }
            tableLayoutPanel1.ResumeLayout();
            // The control only grows to fit the table, a 35 px margin and the bottom panel; it is
            // never shrunk.
            if (this.Height < tableLayoutPanel1.Size.Height + 35 + panel1.Size.Height) {
                this.Height = tableLayoutPanel1.Size.Height + 35 + panel1.Size.Height;
            }
            this.ResumeLayout();
            // Reached only when at least one row was built; afterwards label1 refers to the first
            // mapping row's label instead of the header label.
            Control c = tableLayoutPanel1.GetControlFromPosition(0, 1);
            int rowSpan = tableLayoutPanel1.GetRowSpan(c);
            if (c is Label) {
                this.label1 = c as Label;
            }
        }
        /// <summary>
        /// Every message is prefixed with "[TRC] " and formatted with string.Format.
        /// </summary>
        private static void Log(string format, params object[] args) {
            Logger.AddMessage("[TRC] " + string.Format(format, args));
        }
        /// <summary>
        /// validate parameters in controls
        /// </summary>
        private bool ValidateParams() {
            // Rows are counted from the robot group's tool tag dictionary. Each row 1..count must
            // have a TextBox in column 3 whose text parses as a double. A missing cell returns
            // null, which fails the TextBox check and logs the control error.
            Dictionary<string, RsToolData> toolTags = CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.GetToolTagList();
            bool ret = false;
            if (toolTags.Count == 0) {
                Log("No tool number in RobotGroupData!");
            } else if (_toolSetup.GetRsToolDataListInStation().Count == 0) {
                Log("Robot tool list is empty!");
            } else {
                bool test = false;
                for (int i = 0; i < toolTags.Count; i++) {
                    int rowIndex = i + 1;
                    Control ctrl = tableLayoutPanel1.GetControlFromPosition(3, rowIndex);
                    if (ctrl is TextBox) {
                        double tmp;
                        if (!double.TryParse(ctrl.Text, out tmp)) {
                            Log("TRC values are not correct!");
                            test = true;
                            break;
                        }
                    } else {
                        Log("Controls in table have errors!");
                        test = true;
                        break;
                    }
                }
                if (!test) {
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Pairs tool tag keys, in dictionary enumeration order, with table rows by index. The
        /// combo index picks the station tool, and the offset is parsed with double.Parse, so
        /// ValidateParams must pass first.
        /// </summary>
        private List<ToolMapping> BuildTRCDataList() {
            List<ToolMapping> ret = new List<ToolMapping>();
            List<RsToolData> rsToolList = _toolSetup.GetRsToolDataListInStation();
            Dictionary<string, RsToolData> toolTags = CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.GetToolTagList();
            List<string> keys = new List<string>(toolTags.Keys);
            for (int i = 0; i < keys.Count; i++) {
                int rowIndex = i + 1;
                ComboBox combo = tableLayoutPanel1.GetControlFromPosition(1, rowIndex) as ComboBox;
                TextBox text = tableLayoutPanel1.GetControlFromPosition(3, rowIndex) as TextBox;
                ret.Add(new ToolMapping(keys[i], rsToolList[combo.SelectedIndex], double.Parse(text.Text)));
            }
            return ret;
        }
        private void _previewButton_Click(object sender, EventArgs e) {
            _previewPath = null;
            if(ValidateParams()) {
                if (_TRCCheckbox.Checked) {
                    RobotGroup group = CAMConvertMainDatas.Instance.RobotGroupRoot;

                    // The stored mappings are swapped out for the UI values only during preview
                    // and restored at the end, so preview leaves ToolSetup's mapping list
                    // unchanged.
                    List<ToolMapping> tmpMappingList = _toolSetup.ToolMappingList;
                    _toolSetup.ToolMappingList = this.BuildTRCDataList();
                    // The uncompensated path is copied before CompensateForPreview fills
                    // _previewPath; the copy is drawn in blue.
                    List<TargetInfo> targetList = _toolSetup.CopyTargetInfoList(group.GetToolPath());
                    _toolSetup.CompensateForPreview(group, out _previewPath);

                    PathConvertSettings settings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings();
                    // Both paths are converted with the work object's user frame matrix for
                    // display, and the external axis list is added when one is configured.
                    if (!settings._robotConfigSettings.HasExAxis) {
                        foreach (TargetInfo item in targetList) {
                            item.UpdateMatInWobj0(settings._robotConfigSettings.WorkObject.UserFrame.Matrix);
                        }
                        foreach (TargetInfo item in _previewPath) {
                            item.UpdateMatInWobj0(settings._robotConfigSettings.WorkObject.UserFrame.Matrix);
                        }
                    } else {
                        foreach (TargetInfo item in targetList) {
                            item.UpdateMatInWobj0(settings._robotConfigSettings.WorkObject.UserFrame.Matrix, settings._robotConfigSettings.ExAxisList);
                        }
                        foreach (TargetInfo item in _previewPath) {
                            item.UpdateMatInWobj0(settings._robotConfigSettings.WorkObject.UserFrame.Matrix, settings._robotConfigSettings.ExAxisList);
                        }
                    }

                    // Clears the old drawing, draws the original path in blue and the compensated
                    // path in orange, then attaches the result.
                    _preview.Clear();
                    _preview.Draw(targetList, Color.Blue, Color.DarkBlue);
                    _preview.Draw(_previewPath, Color.Orange, Color.DarkOrange);
                    _preview.Attach();

                    targetList = null;
                    _toolSetup.ToolMappingList = tmpMappingList;
                } else {
                    Log("TRC is not enabled, you can't preview!");
                }
            }
        }

        /// <summary>
        /// The UI mappings are stored and the robot group updated first. With TRC on, cached
        /// preview matrices are copied onto the current path when the point counts match; otherwise
        /// full compensation runs. The cache is cleared after use, so a second Confirm recomputes.
        /// </summary>
        private void _ConfirmButton_Click(object sender, EventArgs e) {
            if (ValidateParams()) {
                _toolSetup.ToolMappingList = this.BuildTRCDataList();
                _toolSetup.UpdateRobotGroup();

                if (_TRCCheckbox.Checked) {
                    RobotGroup group = CAMConvertMainDatas.Instance.RobotGroupRoot;
                    List<TargetInfo> currentPath = group.GetToolPath();

                    if (_previewPath != null && currentPath.Count == _previewPath.Count) {
                        for (int i = 0; i < currentPath.Count; i++) {
                            currentPath[i].Mat = _previewPath[i].Mat;
                        }
                        _previewPath = null;
                    } else {
                        _toolSetup.Compensate(group);
                    }
                }
            }
         }
        private void toolCombo_SelectedIndexChanged(object sender, EventArgs e) {
            ComboBox combo = sender as ComboBox;
            _previewPath = null;
            // Tag is the mapping index i, and its table row is i + 1; column 2 of that row holds
            // the diameter label.
            int rowIndex = Convert.ToInt32(combo.Tag);
            Label diameterLabel = tableLayoutPanel1.GetControlFromPosition(2, rowIndex + 1) as Label;
            List<RsToolData> list = _toolSetup.GetRsToolDataListInStation();
            double diameter=ToolSetup.GetDiameter(list[combo.SelectedIndex]);
            // A negative diameter from GetDiameter leaves the cell blank.
            diameterLabel.Text = (diameter < 0) ? string.Empty : Convert.ToString(diameter);
        }
        private void _TRCCheckbox_CheckedChanged(object sender, EventArgs e) {
            CheckBox checkbox = sender as CheckBox;
            // Preview is only possible while TRC is checked.
            _previewButton.Enabled = checkbox.Checked;
        }
        #endregion

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw) {
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw) {
            // Removes preview graphics when the window hides; they are drawn again only by another
            // Preview click.
            _preview.Clear();
        }
        #region Event Handler
        private void UCToolSetup_VisibleChanged(object sender, EventArgs e) {
            if((sender as UserControl).Visible) {
                // The table is rebuilt on every show, so it reflects the current CNC tool tags and
                // station tools.
                InitToolList();
            }
        }
        #endregion
    }
}
