/*
 * Lets the user map each CNC tool tag to a robot tool data in the station through a two-column
 * grid. Each time the control becomes visible it reads the shared ToolSetup from
 * CAMConvertMainDatas, syncs it with the robot group data, and fills one grid row per tool
 * mapping, stopping early with a log or message if there are no tags, no station tools or a
 * mapping fails validation. OK rebuilds the mapping list from the grid and writes it back to the
 * robot group. Both buttons then raise CloseEvent for the host to close the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class UCToolSetupOnly : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Set on each load from the shared singleton; OK relies on it, so the control must have
        /// been shown first.
        /// </summary>
        private ToolSetup _toolSetup;
        /// <summary>
        /// Raised by both OK and Cancel, with the clicked button as sender.
        /// </summary>
        public event EventHandler CloseEvent;

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
        }

        public string strID = string.Empty;

        public UCToolSetupOnly(string id)
        {
            strID = id;
            InitializeComponent();
            BuildControls();
            
        }
        

        private void BuildControls()
        {
        }

        private void loadcutterlib()
        {
            
            // Re-read on every show so edits made elsewhere to the shared setup appear in the
            // grid.
            _toolSetup = CAMConvertMainDatas.Instance.ToolSetup;

            if (_toolSetup == null)
            {
                return;
            }

            // Synced before the count check so ToolMappingList reflects the current robot group
            // data.
            _toolSetup.SyncWithRobotGroupData(CAMConvertMainDatas.Instance.RobotGroupRoot.RgData);

            if (_toolSetup.ToolMappingList.Count == 0)
            {
                Log("There's none tool tags, please check CNC code!");
                return;
            }

            List<RsToolData> RsTooldataList = _toolSetup.GetRsToolDataListInStation();

            if (RsTooldataList.Count == 0)
            {
                Log("There's none robot tool in station!");
                return;
            }

            ToolMapping invalidToolMapping;
            if (!_toolSetup.Validate(out invalidToolMapping))
            {
                // Validate hands back the failing mapping, and its ToolDataName becomes the
                // message box caption.
                MessageBox.Show(Resources.TOOLSETUP_TOOLDATA_NULL, invalidToolMapping.ToolDataName);
                return;
            }

            List<string> cmbToolDataList = new List<string>();
            for (int i = 0; i < RsTooldataList.Count; i++)
            {
                cmbToolDataList.Add(RsTooldataList[i].DisplayName);
            }


            // Cleared first so showing the control again does not duplicate rows.
            dataGridView_ToolMap.Rows.Clear();

            for (int i = 0; i < _toolSetup.ToolMappingList.Count; i++)
            {
                ToolMapping toolMapping = _toolSetup.ToolMappingList[i];

                DataGridViewRow tmpRow = new DataGridViewRow();
                DataGridViewTextBoxCell cellToolTag = new DataGridViewTextBoxCell();
                cellToolTag.Value = toolMapping.ToolTag;
                tmpRow.Cells.Add(cellToolTag);

                DataGridViewComboBoxCell cmbCell = new DataGridViewComboBoxCell();
                // Each combo cell gets its own copy of the station tool display names.
                FillComboFrame(cmbCell, cmbToolDataList);
                cmbCell.Value = toolMapping.ToolDataName;
                tmpRow.Cells.Add(cmbCell);

                dataGridView_ToolMap.Rows.Add(tmpRow);
            }
        }

        private static void Log(string format, params object[] args)
        {
            // The "[ToolSetup]" prefix marks these entries in the shared logger.
            Logger.AddMessage("[ToolSetup] " + string.Format(format, args));
        }

        #region build data
        /// <summary>
        /// Pairs the robot group's tool tag keys with grid rows by index, so key i is read from row
        /// i. For each key it finds the station tool whose Name equals the combo text. If no tool
        /// matches, the mapping is built with null tool data.
        /// </summary>
        List<ToolMapping> BuildTRCDataList()
        {
            List<RsToolData> RsTooldataList = _toolSetup.GetRsToolDataListInStation();
            IDictionary<string, RsToolData> CNCToolTagDataList = CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.GetToolTagList();
            List<string> CNCToolTagKeyList = new List<string>(CNCToolTagDataList.Keys);

            List<ToolMapping> tmpList = new List<ToolMapping>();
            for (int i = 0; i < CNCToolTagKeyList.Count; i++)
            {
                RsToolData rsToolData = null;
                for (int j = 0; j < RsTooldataList.Count; j++)
                {
                    if (RsTooldataList[j].Name.Equals(dataGridView_ToolMap.Rows[i].Cells[1].Value.ToString()))
                    {
                        rsToolData = RsTooldataList[j];
                        break;
                    }
                }

                tmpList.Add(new ToolMapping(
                                        CNCToolTagKeyList[i],
                                        rsToolData,
                                        0));

            }
            return tmpList;
        }
        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The list is replaced before UpdateRobotGroup so the robot group receives the edited
            // mappings.
            _toolSetup.ToolMappingList = BuildTRCDataList();
            _toolSetup.UpdateRobotGroup();
            CloseEvent(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CloseEvent(sender, e);

        }


        private void FillComboFrame(DataGridViewComboBoxCell comboxcell, List<string> list)
        {
            comboxcell.Items.Clear();
            foreach (string item in list)
            {
                comboxcell.Items.Add(item);
            }
        }

        private void UCToolSetupOnly_VisibleChanged(object sender, EventArgs e)
        {
            UserControl currentControl = sender as UserControl;
            // Loading happens only when the control is shown. Hiding it leaves the grid as it is.
            if (currentControl.Visible == true)
            {
                loadcutterlib();
            }
        }


    }

}
