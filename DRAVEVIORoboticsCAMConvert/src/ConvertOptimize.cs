/*
 * Opens the CAM conversion's optimize dialog and its docked target-configuration panels, each only
 * after StationEntity.CheckStation succeeds; otherwise a warning box is shown and nothing opens.
 * ShowTargetConfig puts a robot group, program group or operation into the list-of-group-data and
 * list-of-settings form that TargetConfigOptimizer takes. It then builds a UCTargetConfig panel
 * around the optimizer and docks it on the right under the caller's tag. That tag is stored on the
 * panel, so TargetConfigSettings_CloseEvent can later find and hide the same tool window when the
 * panel's close button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.AppFx;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// 转换优化设置
    /// </summary>
    class ConvertOptimize
    {
        /// <summary>
        /// Opens the modal optimize dialog on UIItems.Instance.optimize and the given program
        /// groups; ShowDialog blocks until the user closes the dialog.
        /// </summary>
        public static void ShowConvertOptimize(Optimize tem, List<ProgramGroup> list)
        {
           
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(App.Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
                return;
            }

            FrmConvertOptimize f = new FrmConvertOptimize(UIItems.Instance.optimize,list);
            f.ShowDialog();

        }

        /// <summary>
        /// Close handler for a target-config panel: the sender is expected to be a button two
        /// parents below the UCTargetConfig, whose StrID is the tool-window tag.
        /// </summary>
        private static void TargetConfigSettings_CloseEvent(object sender, EventArgs e)
        {
            string strId = string.Empty;
            if (sender is Button)
            {
                Button btn = sender as Button;
                UCTargetConfig control = btn.Parent.Parent as UCTargetConfig;

                if (control != null)
                {
                    strId = control.StrID;

                    // Detaches the handler that ShowTargetConfig attached, before the window is
                    // hidden.
                    control.CloseEvent -= new EventHandler(TargetConfigSettings_CloseEvent);
                }
            }

            // If the sender was not a button, or its grandparent was not a UCTargetConfig, strId
            // stays empty and no window is hidden.
            if (strId != string.Empty)
            {
                ToolWindowManager.Hide(strId);
            }
        }


        /// <summary>
        /// Builds and docks a target-configuration panel for one path group; type decides how
        /// pathGroup is cast, so a pathGroup of another class makes the cast throw
        /// InvalidCastException. temParent is read only in the program group and operation cases.
        /// </summary>
        public static void ShowTargetConfig(string tag, TargetConfigSetting tem, TargetConfigSetting temParent, bool hideFirst, SaveSettings savehandle, PathGroupType type, object pathGroup)
        {
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(App.Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
                return;
            }
            TargetConfigOptimizer optimizer;
            UCTargetConfig control = null;

            switch (type)
            {
                case PathGroupType.RobotGroup:
                    RobotGroup robotGroup = (RobotGroup)pathGroup;
                    // Refreshes tem's external-axis list from this group's robot settings before
                    // the panel reads it.
                    tem.UpdateExAxis(robotGroup.GetConvertSettings()._robotConfigSettings.ExAxisList);

                    // A robot group already holds a path collection list and child settings, so
                    // both go to the optimizer unchanged.
                    optimizer = new TargetConfigOptimizer(robotGroup.RgData.PathCollectionList, robotGroup.GetConvertSettings()._childs, PathGroupType.RobotGroup, 0);
                    // A robot group has no parent setting here, so null is passed where the other
                    // cases pass temParent.
                    control = new UCTargetConfig(robotGroup.GetConvertSettings(), tem, null, hideFirst, robotGroup.GetToolPath(), optimizer, savehandle);
                    break;

                case PathGroupType.ProgramGroup:
                    ProgramGroup programGroup = (ProgramGroup)pathGroup;
                    tem.UpdateExAxis(programGroup.GetConvertSettings()._robotConfigSettings.ExAxisList);
                    // The parent's external axes go into temParent, so both setting levels reflect
                    // the current robot settings.
                    temParent.UpdateExAxis(programGroup.Parent.GetConvertSettings()._robotConfigSettings.ExAxisList);


                    // The single program group is wrapped in one-element lists to match the list
                    // shape used for a robot group.
                    List<ProgramGroupData> programGroupDatas = new List<ProgramGroupData>();
                    programGroupDatas.Add(programGroup.GetProgramGroupData());

                    List<PathConvertSettings> programPathConvertSettings = new List<PathConvertSettings>();
                    programPathConvertSettings.Add(programGroup.GetConvertSettings());

                    optimizer = new TargetConfigOptimizer(programGroupDatas, programPathConvertSettings, PathGroupType.ProgramGroup, 0);
                    control = new UCTargetConfig(programGroup.GetConvertSettings(), tem, temParent, hideFirst, programGroup.GetToolPath(), optimizer,savehandle);
                    break;

                case PathGroupType.Operation:
                    Operation operation = (Operation)pathGroup;
                    tem.UpdateExAxis(operation.GetConvertSettings()._robotConfigSettings.ExAxisList);
                    temParent.UpdateExAxis(operation.Parent.GetConvertSettings()._robotConfigSettings.ExAxisList);

                    // An operation is nested two levels deep: its data goes into a fresh
                    // ProgramGroupData and its settings into the _childs of a fresh
                    // PathConvertSettings, the same group-of-children layout as the other cases.
                    List<ProgramGroupData> operationDataList = new List<ProgramGroupData>();
                    ProgramGroupData programGroupData = new ProgramGroupData();
                    programGroupData.OperationDataList.Add(operation.GetOperationData());
                    operationDataList.Add(programGroupData);

                    List<PathConvertSettings> operationPathConvertSettings = new List<PathConvertSettings>();
                    PathConvertSettings pathConvertSettings = new PathConvertSettings();
                    pathConvertSettings._childs.Add(operation.GetConvertSettings());
                    operationPathConvertSettings.Add(pathConvertSettings);

                    optimizer = new TargetConfigOptimizer(operationDataList, operationPathConvertSettings, PathGroupType.Operation, 0);
                    control = new UCTargetConfig(operation.GetConvertSettings(), tem, temParent, hideFirst, operation.GetToolPath(), optimizer, savehandle);
                    break;

                default:
                    control = null;
                    break;
            }

            if (control != null)
            {
                // The tag doubles as StrID so the close handler can hide this same tool window.
                control.StrID = tag;

                control.CloseEvent += new EventHandler(TargetConfigSettings_CloseEvent);
                // Lets the panel switch the main UI on or off through MainClass.EnableUI.
                control.EnableUI = new Action<bool>(MainClass.EnableUI);
                // The station-wide robot config from the root robot group is handed to the panel.
                control.StationSetting = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig;
                // The preview height option is in millimetres, for example 500 gives 0.5 m.
                control.LinearTrackPreviewHeight = UICAMConverterSettings.Instance.Options.ExAxisPreviewHeight / 1000.0;
            }

            // Removing any window already registered under this tag before adding keeps one panel
            // per tag, with the new one replacing the old.
            if (ToolWindowManager.SearchToolWindow(tag) != null)
            {
                ToolWindowManager.Remove(tag);
            }
            ToolWindowManager.Add(tag, tag, control, DockStyle.Right, "Addin_CamConvert_ID");
        }
    }
}
