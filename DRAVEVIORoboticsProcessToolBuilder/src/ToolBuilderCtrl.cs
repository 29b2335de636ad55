/*
 * Runs a tool window where the user defines cylindrical cutters (diameter, length, ball tip,
 * color, mounting frame), lists them, mounts them and deletes them through the shared CutterLib
 * singleton. Each time the control becomes visible it syncs that library with the station,
 * rebuilds the list rows from it and rebuilds the frame choices from
 * CutterHelper.SearchAttachedtoolFrames. The frame list _mountingTools and the combo items are
 * kept in the same order, so the combo's selected index picks the mounting entry when a cutter is
 * created. The GcAttachmentMonitor runs only between BeforeShowToolWindow and AfterHideToolWindow,
 * and each change it reports rebuilds the frame choices. Deletion first asks CheckTooldataUsing
 * subscribers and afterwards raises DidDeleteCutter.
 */
namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DRAVEVIO.Robotics.Process.UIControls;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;

    /// <summary>
    /// This delegate is designed for the checking of whether the tooldata is using in program
    /// </summary>
    public delegate bool TooldataInUseChecker(string tooldataName);

    /// <summary>RobotStudio toolwindow control for cutter creation/mounting/deletion</summary>
    public partial class ToolBuilderCtrl : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Created in the constructor but not started there; BeforeShowToolWindow starts it,
        /// AfterHideToolWindow stops it, and its change event rebuilds the frame list.
        /// </summary>
        private GcAttachmentMonitor _gcMonitor;
        /// <summary>
        /// Holds the same entries in the same order as _comboFrame.Items, so index i of the combo
        /// maps to element i here; it is assigned only in InitFrameList.
        /// </summary>
        private List<MountingInfor> _mountingTools;
        /// <summary>
        /// The same singleton object is read as CutterLib.Instance in the VisibleChanged handler.
        /// </summary>
        private CutterLib _cutterLib = CutterLib.Instance;

        /// <summary>
        /// This event is designed for the checking of whether the tool data is using in program
        /// </summary>
        public event TooldataInUseChecker CheckTooldataUsing;

        /// <summary>
        /// This delegate is designed for the notification that a cutter has been deleted
        /// </summary>
        public delegate void DidDeleteCutterHandler(string tooldataName);

        /// <summary>
        /// This event is designed for notification of views which should refresh tool info
        /// </summary>
        public event DidDeleteCutterHandler DidDeleteCutter;

        /// <summary>Constructor for toolwindow</summary>
        public ToolBuilderCtrl()
        {
            // The designer controls must exist before the handlers below can be attached to them.
            InitializeComponent();

            // The monitor is not started here, so no frame refresh happens until the window is
            // shown.
            this._gcMonitor = new GcAttachmentMonitor();
            this._gcMonitor.GcAttachmentChanged += new GcAttachmentMonitor.OnGcAttachmentChanged(_gcMonitor_GcAttachmentChanged);

            // Collapsing or expanding the diagram box changes its height, so the library box below
            // has to move.
            _groupBoxDiagram.CollapseChanged += new CollapsibleGroupBox.OnCollapseChanged(_groupBoxDiagram_CollapseChanged);
            this.SizeChanged += new EventHandler(ToolBuilderCtrl_SizeChanged);
        }

        #region Init
        private void _gcMonitor_GcAttachmentChanged()
        {
            InitFrameList();
        }

        private void _groupBoxDiagram_CollapseChanged(CollapsibleGroupBox sender, bool bCollapsed)
        {
            // Keeps the same 20-pixel gap below the diagram box that the size handler uses.
            _groupBoxCutterLib.Top = _groupBoxCutterLib.Top = _groupBoxDiagram.Bottom + 20;
        }

        private void ToolBuilderCtrl_SizeChanged(object sender, EventArgs e)
        {
            // Worked example: a width of 428 gives selfwidth 404 and widthButton (404 - 40) / 2 =
            // 182, using integer division.
            int selfwidth = this.Width - 24;
            int widthButton = (selfwidth - 40) / 2;
            this._groupBoxCreate.Left = 12;
            this._groupBoxCreate.Width = selfwidth;
            this._groupBoxDiagram.Left = 12;
            this._groupBoxDiagram.Top = this._groupBoxCreate.Bottom + 20;
            this._groupBoxDiagram.Width = selfwidth;
            this._groupBoxCutterLib.Left = 12;
            this._groupBoxCutterLib.Top = this._groupBoxDiagram.Bottom + 20;
            this._groupBoxCutterLib.Width = selfwidth;
            // With selfwidth 404 this is 384, so each of the three columns (label, numeric box,
            // check box or color button) gets 128 pixels.
            int widthControl = this._groupBoxCreate.Width - 20;
            this._labelDiamt.Left = 10;
            this._labelLen.Left = 10;
            this._labelDiamt.Width = widthControl / 3;
            this._labelLen.Width = widthControl / 3;
            this._numericUpDownDiameter.Left = this._labelDiamt.Right;
            this._numericUpDownDiameter.Width = widthControl / 3;
            this._numericUpDownLength.Left = this._numericUpDownDiameter.Left;
            this._numericUpDownLength.Width = this._numericUpDownDiameter.Width;
            // The check box and color button start 10 pixels right of the numeric boxes and are 10
            // pixels narrower, so they stay inside the third column.
            this._checkBoxBalltip.Left = this._numericUpDownDiameter.Right + 10;
            this._checkBoxBalltip.Width = widthControl / 3 - 10;
            this._buttonColor.Left = this._checkBoxBalltip.Left;
            this._buttonColor.Width = this._checkBoxBalltip.Width;
            this._labelMountPos.Left = 10;
            this._labelMountPos.Width = widthControl;
            this._comboFrame.Left = 10;
            this._comboFrame.Width = widthControl;
            this._buttonCreate.Width = widthButton;
            this._buttonCreate.Left = this._groupBoxCreate.Width - 10 - this._buttonCreate.Width;
            this._listViewCutter.Left = 10;
            this._listViewCutter.Width = widthControl;
            // The last column takes the remaining width: the widths of all other columns are
            // summed and 20 pixels are left spare; for example, a 384-pixel list whose other
            // columns sum to 200 gives 164.
            int colCount = this._listViewCutter.Columns.Count;
            int pixel = 0;
            for (int i = 0; i < colCount - 1; i++)
            {
                pixel += this._listViewCutter.Columns[i].Width;
            }
            this._listViewCutter.Columns[colCount - 1].Width = this._listViewCutter.Width - pixel - 20;
            this._buttonDelete.Width = widthButton;
            this._buttonDelete.Left = 10;
            this._buttonMount.Width = widthButton;
            this._buttonMount.Left = this._groupBoxCutterLib.Width - 10 - this._buttonMount.Width;
            // Forwards to UserControl.OnResize so the standard resize handling runs after the
            // manual positions are set.
            base.OnResize(e);
        }

        private void InitFrameList()
        {
            // The same list is handed to the list view and the combo, so both see the same frames.
            _mountingTools = CutterHelper.SearchAttachedtoolFrames();
            this._listViewCutter.RefillComboFrame(_mountingTools);
            RefillComboFrame(_mountingTools);
            //Init status
            _buttonCreate.Enabled = (_comboFrame.Text != "");
            // Mount stays disabled until a list row is selected again.
            _buttonMount.Enabled = false;
        }

        private void RefillComboFrame(List<MountingInfor> list)
        {
            _comboFrame.Items.Clear();
            foreach (var item in list)
            {
                // Items are added in list order; the create handler depends on this to index
                // _mountingTools by the combo index.
                _comboFrame.Items.Add(item.Infor);
            }
            // Selects the first frame, or -1 for an empty list; setting the index raises
            // SelectedIndexChanged, which also updates the Create button.
            _comboFrame.SelectedIndex = _comboFrame.Items.Count > 0 ? 0 : -1;
        }

        private void _buttonColor_MouseDown(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;

            Point pt = e.Location;
            // The color dialog opens at this screen position and starts with the button's current
            // color.
            Point displayLocation = PointToScreen(pt);
            ColorDialogExt colorHelper = new ColorDialogExt(displayLocation.X, displayLocation.Y, null);

            colorHelper.AllowFullOpen = true;
            colorHelper.Color = button.BackColor;
            if (colorHelper.ShowDialog() == DialogResult.OK)
            {
                // The chosen color is kept only as the button's BackColor, which the create
                // handler reads; Cancel leaves it unchanged.
                button.BackColor = colorHelper.Color;
            }
        }

        private void AddItemToListView(Cutter cutter)
        {
            ListViewItem item = new ListViewItem(cutter.Name);
            // The library stores a radius, so the row shows twice that value, e.g. a radius of 2.5
            // appears as "5.000".
            double value = cutter.Radius * 2;
            item.SubItems.Add(value.ToString("f3"));
            item.SubItems.Add(cutter.Length.ToString("f3"));

            item.SubItems.Add(cutter.BallTip.ToString());
            item.SubItems.Add(cutter.MountInfo.Infor);

            item.BackColor = cutter.Color;
            // The tooltip shows the cutter's tool data frame.
            item.ToolTipText = ValToString(cutter.GetRsToolData());

            this._listViewCutter.Items.Add(item);
        }

        private string ValToString(RsToolData td)
        {
            // Frame positions are multiplied by 1000 and angles converted from radians to degrees,
            // then f0 rounds them to whole numbers, e.g. X = 0.035 shows as 35.
            double x = td.Frame.X * 1000;
            double y = td.Frame.Y * 1000;
            double z = td.Frame.Z * 1000;
            double rx = DRAVEVIO.Robotics.Math.Globals.RadToDeg(td.Frame.RX);
            double ry = DRAVEVIO.Robotics.Math.Globals.RadToDeg(td.Frame.RY);
            double rz = DRAVEVIO.Robotics.Math.Globals.RadToDeg(td.Frame.RZ);
            return string.Format("{0} : pos=[{1:f0},{2:f0},{3:f0}], orient=[{4:f0},{5:f0},{6:f0}]", td.Name, x, y, z, rx, ry, rz);
        }

        #endregion

        #region ValueChanged

        /// <summary>
        /// Create cutter, only results changed not add to station
        /// </summary>
        private void _buttonCreate_Click(object sender, EventArgs e)
        {
            // An empty Text means the box holds no valid entry, so creation stops with a message.
            if (_numericUpDownDiameter != null && _numericUpDownDiameter.Text == "")
            {
                MessageBox.Show("Please ensure the Diameter have valid value", "Invalid Diameter");
                return;
            }
            if (_numericUpDownLength != null && _numericUpDownLength.Text == "")
            {
                MessageBox.Show("Please ensure the Length have valid value", "Invalid Length");
                return;
            }
            double cutterDiameter = (double)_numericUpDownDiameter.Value;
            // Rounds to 3 decimals to match the boxes' DecimalPlaces; a diameter of 5 gives a
            // radius of 2.5.
            cutterDiameter = Math.Round(cutterDiameter, 3);
            double cutterRadius = cutterDiameter / 2;
            double cutterLength = (double)_numericUpDownLength.Value;
            cutterLength = Math.Round(cutterLength, 3);

            // The library builds a unique name from the diameter and length.
            string name = _cutterLib.GetUniqueCutterName(cutterDiameter, cutterLength);
            Color clr = _buttonColor.BackColor;
            bool isBalltip = _checkBoxBalltip.Checked;
            // The combo index selects the matching mounting entry; Create is enabled only while
            // that index is in range.
            MountingInfor tooldataMountPos = _mountingTools[_comboFrame.SelectedIndex];
            // The cutter is added to the library, its tool data is added to the station, and then
            // a row is appended directly, without rebuilding the whole list.
            var cutter = _cutterLib.CreateCutterInLibrary(name, clr, cutterRadius, cutterLength, isBalltip, tooldataMountPos);
            _cutterLib.AddCutterTooldataInStation(cutter);
            AddItemToListView(cutter);
        }

        /// <summary>
        /// Delete the selected cutter, the RsToolData must be deleted
        /// </summary>
        private void _buttonDelete_Click(object sender, EventArgs e)
        {

            // MultiSelect is off, so at most one row is selected, and with none nothing happens.
            if (this._listViewCutter.SelectedItems.Count == 0)
            {
                return;
            }

            string cutterName = this._listViewCutter.SelectedItems[0].Text;
            Cutter cutter = this._cutterLib.GetCutterByName(cutterName);
            // The tool data may already have been removed from the station; in that case deletion
            // goes on after only a log message.
            RsToolData tooldata = CutterHelper.SearchTooldataOfCutterInStation(cutter);

            if (tooldata == null)
            {
                Logger.AddMessage(new LogMessage("The RsToolData of this cutter has already been deleted."));
            }
            else
            {
                ////Check if the tooldata in use
                if (this.CheckTooldataUsing(tooldata.Name) == true)
                {
                    // Deletion stops here, leaving the library, the station and the list
                    // unchanged.
                    MessageBox.Show("The RsToolData of this cutter is in use by program. Can not delete.");
                    return;
                }
            }

            if (cutter.Parent != null) // only a mounted cutter is taken off its tool, not another one mounted there
                _cutterLib.DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
            // After any geometry is removed, the tool data, then the library entry, then the list
            // row are removed, in that order.
            _cutterLib.DeleteTooldataOfCutterInStation(cutter);
            _cutterLib.DeleteCutterInLibrary(cutterName);
            _listViewCutter.Items.Remove(_listViewCutter.SelectedItems[0]);

            // Removing the selected row leaves no selection, so both buttons are disabled
            // explicitly.
            _buttonMount.Enabled = false;
            _buttonDelete.Enabled = false;

            // DidDeleteCutter is raised only when tool data existed, and it passes that tool
            // data's name.
            if (tooldata != null)
            {
                DidDeleteCutter(tooldata.Name);
            }
        }

        private void _buttonMount_Click(object sender, EventArgs e)
        {
            if (this._listViewCutter.SelectedItems.Count == 0)
            {
                return;
            }
            string cutterName = this._listViewCutter.SelectedItems[0].Text;
            Cutter cutter = this._cutterLib.GetCutterByName(cutterName);
            RsToolData tooldata = CutterHelper.SearchTooldataOfCutterInStation(cutter);
            if (tooldata == null)
            {
                // Missing tool data is recreated first, so a cutter whose tool data was removed
                // can still be mounted.
                _cutterLib.AddCutterTooldataInStation(cutter);
            }
            // A false result from the library shows the user what to check.
            if (!_cutterLib.MountCutterGeometry(cutterName))
            {
                MessageBox.Show(
                    "Mount cutter failed, you should:\r\n(1)Check the mounting position of this cutter;\r\n" +
                    "(2)Load the missed tool into station;\r\n(3)Attach the tool to robot.");
            }
        }

        private void _listViewCutter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, Mount and Delete are disabled.
            if (this._listViewCutter.SelectedItems.Count == 0)
            {
                _buttonMount.Enabled = false;
                _buttonDelete.Enabled = false;
                return;
            }
            _buttonDelete.Enabled = true;
            _buttonMount.Enabled = true;

            string cutterName = this._listViewCutter.SelectedItems[0].Text;
            // A row with an empty name leaves both buttons enabled.
            if (cutterName == "")
            {
                return;
            }
            Cutter cutter = this._cutterLib.GetCutterByName(cutterName);
            if (cutter != null)
            {
                this._buttonDelete.Enabled = true;
                // Mount follows CheckEnableConditionOfChangeCutter, which comes down to whether a
                // row is selected.
                this._buttonMount.Enabled = CheckEnableConditionOfChangeCutter();
            }
        }

        private void _comboFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = _comboFrame.SelectedIndex;
            // An index of -1, as after the frame list becomes empty, disables Create.
            _buttonCreate.Enabled = (selectedIndex >= 0 && selectedIndex < _comboFrame.Items.Count);
        }

        private bool CheckEnableConditionOfChangeCutter()
        {
            bool condition1 = true;
            // condition1 is fixed to true, so the result equals condition2.
            bool condition2 = _listViewCutter.SelectedItems.Count > 0;
            return condition1 &&
                condition2;
        }
        #endregion

        #region IToolWindowCtrl

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // The monitor runs only while the tool window is shown.
            this._gcMonitor.Stop();
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            this._gcMonitor.Start();
        }

        /// <summary>
        /// Toolwindow context changed doesn't done when toolwindow is invisible,the following event processer
        /// was added for that.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolBuilderCtrl_VisibleChanged(object sender, EventArgs e)
        {
            // Runs only when the control becomes visible: the library is synced before its
            // CutterList is read, so the rebuilt rows reflect the station, and then the frame list
            // is rebuilt.
            if ((sender as UserControl).Visible == true)
            {
                _cutterLib.SyncCutterLibWithRobotStudio();
                _listViewCutter.Items.Clear();
                foreach (var cutter in CutterLib.Instance.CutterList)
                {
                    AddItemToListView(cutter);
                }
                InitFrameList();
            }
        }

        #endregion

    }
}
