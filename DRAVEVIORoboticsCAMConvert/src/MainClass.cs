/*
 * Runs the CAM conversion add-in inside the host application: it builds the ribbon tab and program
 * browser, sends every ribbon click to a handler, and hooks project, station and object events
 * while the add-in is active. OnActivate checks the license and the open station, may prompt the
 * user, attaches the event handlers, resets the shared data of CAMConvertMainDatas.Instance, then
 * creates the ribbon and browser and loads cutters and station data. All buttons and popup
 * click-buttons call btn_ExecuteCommand, which switches on the command id; most Click_ handlers
 * open a dialog or tool window, or forward to the shared RobotGroupRoot. OnDeactivate offers to
 * save, detaches the handlers and clears the shared state. The static fields _app, _progbrowser
 * and _stationClosed carry state between these calls, and _progbrowser must be created by
 * createPostTree before the browser is used.
 */
using DRAVEVIO.Robotics.AppFx;
using static DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Selection;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.CAMConvert
{

    /// <summary>
    /// The host calls OnLoad, CanActivate, OnActivate, CanDeactivate and OnDeactivate on this
    /// add-in, and every ribbon control it creates routes its click back here.
    /// </summary>
    public class MainClass :  HostedAddInBase
    {
        #region Ribbon Tab

        #region Ribbon Group
        /// <summary>
        /// createRibbon passes these to RibbonGroup as the group identifiers.
        /// </summary>
        public const string RIBBONGROUP_MAINPROCESS_ID = "RibGroupMainProcess";
        public const string RIBBONGROUP_SUPPORTTOOL_ID= "RibGroupSupportTool";
        public const string RIBBONGROUP_ADDITIONALTOOL_ID = "RibGroupAdditionalTool";
        public const string RIBBONGROUP_GENERALHELP_ID = "RibGroupGeneralHelp";
        public const string RIBBONGROUP_TEST_ID = "RibGroupTest";
        #endregion

        #region Ribbon Popup
        /// <summary>
        /// A popup's id is also given to its own click-button in AddPopupToRibbonGroup, so clicking
        /// the popup body reaches btn_ExecuteCommand with a POP_ id; that is why several switch
        /// cases pair a POP_ id with a BTN_ id.
        /// </summary>
        public const string POP_IMPORT_ID = "PopImport";
        public const string POP_STATION_ID = "PopStation";
        public const string POP_CONVERT_ID = "PopConvert";
        public const string POP_SIMULATE_ID = "PopSimulation";
        public const string POP_EXPORT_ID = "PopExport";
        public const string POP_OPTIONS_ID = "PopOptions";
        public const string POP_OPTIMIZER_ID = "PopOptimizer";
        public const string POP_REINTERPOLATION_ID = "PopReinterpolation";
        public const string POP_TARGETOPTIMIZE_ID = "PopTargetOptimize";
        public const string POP_PATHEDITOR_ID = "PopPathEditor";

        /// <summary>
        /// This one is added to the ribbon as a plain button through AddButtonToRibbonGroup, not as
        /// a popup.
        /// </summary>
        public const string POP_SHOWWORKENVELOPE_ID = "PopShowWorkEnvelope";

        public const string POP_CALIBRATION_ID = "PopCalibration";

        /// <summary>
        /// Clicking the help popup body opens the help file, the same as its Contents item.
        /// </summary>
        public const string POP_GENERALHELP_ID = "PopGeneralHelp";
        #endregion

        #region Ribbon Button
        /// <summary>
        /// These must stay compile-time constants because btn_ExecuteCommand uses them as switch
        /// case labels.
        /// </summary>
        public const string BTN_CNCTEMPLATE_ID = "BtnCncTemplate";
        public const string BTN_CNCCODE_ID = "BtnCncCode";
        public const string BTN_CADMODEL_ID = "BtnCadModel";
        public const string BTN_DOWNLOAD_ID = "BtnDownload";
        public const string BTN_PATHOPTIMIZE_OUTPUT_ID = "BtnPathOptimizeOutput";

        public const string BTN_SHOWWORKENVELOPE_ID = "BtnShowWorkEnvelope";
        public const string BTN_SETWORKENVELOPE_ID = "BtnSetWorkEnvelope";

        public const string BTN_LOADLAYOUT_ID = "BtnLoadStationLayout";
        public const string BTN_STARTLAYOUT_ID = "BtnStartStationLayout";
        public const string BTN_EDITSTATION_ID = "BtnEditStation";
        public const string BTN_SETTING_ID = "BtnSettings";
        public const string BTN_TOOLSETUP_ID = "BtnConvertToolSetup";
        public const string BTN_TARGETCONFIG_ID = "BtnTargetConfigure";
        public const string BTN_CONVERT_ID = "BtnConvert";
        public const string BTN_CONVERT_GROUP_ID= "BtnConvertGroup";
        public const string BTN_SIMULATE_ID = "BtnSimulate";
        public const string BTN_SIMULATE_GROUP_ID = "BtnSimulateGroup";
        public const string BTN_HIDE_PATH_PREVIEW_ID = "BtnHidePathPreview";
        public const string BTN_SHOWTOOLPATH_ID = "BtnToolPath";
        public const string BTN_DELETEALLPROGRAME_ID = "BtnDeleteAllProgram";
        public const string BTN_EDITCOLLISIONSET_ID = "BtnEditCollisionSet";
        public const string BTN_EXPORTTEMPLATE_ID = "BtnExportTemplate";
        public const string BTN_EXPORTSETTINGS_ID = "BtnExportSettings";
        public const string BTN_EXPORT_ID = "BtnExport";
 


        /// <summary>
        /// Routed to Click_PathEdit, the same handler as POP_PATHEDITOR_ID.
        /// </summary>
        public const string BTN_EDITROBOTPATH_ID = "BtnEditRobotPath";

        /// <summary>
        /// Also serves as the tool window key in Click_JointChart, so a new chart goes into the
        /// same window as the one before.
        /// </summary>
        public const string BTN_OPTIMIZER_JOINT_CHART = "BtnOptimizerJointChart";

        /// <summary>
        /// Click_ToolBuilder keys its tool window by cmd.Id, which is this value, and
        /// pvCloseCAMConverterPP removes the window by the same id.
        /// </summary>
        public const string BTN_TOOLBUILDER_ID = "BtnToolBuilder";

        public const string BTN_LOCK_ID = "BtnLock";
        public const string BTN_UNLOCK_ID = "BtnUnlock";
        public const string BTN_FILES_ID = "BtnFiles";

        public const string BTN_DELETE_CURRENT_PROGRAMME_ID = "BtnDeleteCurrentProgramme";
        public const string BTN_Deleteoperation_ID = "BtnDeleteCurrentOperation";

        public const string BTN_PROGRAMGROUP_MOVE_UP = "BtnMoveUpProgram";
        public const string BTN_PROGRAMGROUP_MOVE_DOWN = "BtnMoveDownProgram";

        /// <summary>
        /// The four help popup items; their ids are the command ids compared in btn_ExecuteCommand.
        /// </summary>
        public const string BTN_GENERALHELP_CONTENTS_ID = "Ribbon_General_Help_Contents";
        public const string BTN_GENERALHELP_PRODUCT_INFORMATION_ID = "Ribbon_General_Help_Product_Information";
        public const string BTN_GENERALHELP_CHECK_UPDATE = "Ribbon_General_Help_Check_Update";
        public const string BTN_GENERALHELP_ABOUT_ID = "Ribbon_General_Help_About";
        #endregion

        /// <summary>
        /// Used as the ribbon tab id, the program browser's tool window id, the owner tag of every
        /// tool window this class adds, and the value copied into PathEdit's tab and tree ids;
        /// ProjectObject_ProjectObjectChanged compares the active tab with it.
        /// </summary>
        public const string THIS_ADDIN_ID = "Addin_CamConvert_ID";
        #endregion

        #region RAApp
        /// <summary>
        /// Created on first access through App; OnActivate and OnDeactivate set it to null so the
        /// next access builds a fresh RAApp.
        /// </summary>
        private static RAApp _app;

        /// <summary>
        /// Lazy accessor: the first read after _app is cleared creates the instance, and later
        /// reads return the same object until it is cleared again.
        /// </summary>
        public static RAApp App
        {
            get
            {
                if (_app == null)
                {
                    _app = new RAApp("CAMConverter", "Machining PowerPac - CAM Converter", "6.03.01");
                }

                return _app;
            }
        }
        #endregion



        /// <summary>
        /// Single handler for every ribbon control: AddPopupToRibbonGroup, AddButtonToRibbonGroup
        /// and AddButtonToPopup all attach it. It shows the wait cursor, runs the handler chosen by
        /// e.Id, then restores the default cursor.
        /// </summary>
        private void btn_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CommandBarButton cmd = sender as CommandBarButton;
            //define curse
            Cursor.Current = Cursors.WaitCursor;
            //call sub program
            switch (e.Id)
            {
                case BTN_CNCTEMPLATE_ID:
                    Click_CncTemplate();
                    break;
                // Clicking the import popup body goes straight to CNC code import, not CAD import.
                case POP_IMPORT_ID:
                case BTN_CNCCODE_ID:
                    Click_CncCode();
                    break;
                case BTN_CADMODEL_ID:
                    Click_CadModel(cmd);
                    break;
                case BTN_LOADLAYOUT_ID:
                    Click_LoadSimulationLayout();
                    break;
                case BTN_STARTLAYOUT_ID:
                    Click_StartLayout(cmd);
                    break;
                // Station popup body and its edit item both open the station editor.
                case POP_STATION_ID:
                case BTN_EDITSTATION_ID:
                    Click_EditStation();
                    break;
                case BTN_TOOLSETUP_ID:
                    Click_ToolSetup(cmd);
                    break;
                case BTN_TARGETCONFIG_ID:
                    Click_TargetConfig();
                    break;
                case POP_CONVERT_ID:
                case BTN_CONVERT_ID:
                    Click_Convert();
                    break;
                case POP_SIMULATE_ID:
                case BTN_SIMULATE_ID:
                    Click_Simulate();
                    break;
                case BTN_EDITCOLLISIONSET_ID:
                    Click_EditCS();
                    break;
                case BTN_EXPORTTEMPLATE_ID:
                    Click_ExportTemplate();
                    break;
                case BTN_EXPORTSETTINGS_ID:
                    Click_ExportSettings();
                    break;
                case POP_EXPORT_ID:
                case BTN_EXPORT_ID:
                    Click_Export();
                    break;
                
                case POP_OPTIONS_ID:
                    Click_Options();
                    break;
                case POP_REINTERPOLATION_ID:
                    Click_Reinterpolation(cmd);
                    break;
                case BTN_OPTIMIZER_JOINT_CHART:
                    Click_JointChart();
                    break;
                case POP_TARGETOPTIMIZE_ID:
                    Click_PathOptimize();
                    break;
                // The calibration popup body opens the calibration list, like its first item.
                case POP_CALIBRATION_ID:
                // These literal ids must match the ones passed to AddButtonToPopup in
                // createRibbon; changing one side alone leaves the item without a handler.
                case "BtnCalibrationExpolorer":
                    Click_CalibrationExplorer();
                    break;
                // The flag picks the editor mode: false for a robot holding the tool, true for a
                // robot holding the work object.
                case "BtnCalibrationRobotHoldTool":
                    Click_Calibration(false);
                    break;
                case "BtnCalibrationRobotHoldWobj":
                    Click_Calibration(true);
                    break;
                case "BtnCalibrationExport":
                    Click_CalibrationExport();
                    break;
                case BTN_EDITROBOTPATH_ID:
                case POP_PATHEDITOR_ID:
                    Click_PathEdit();
                    break;
                case BTN_TOOLBUILDER_ID:
                    Click_ToolBuilder(cmd);
                    break;
                case POP_SHOWWORKENVELOPE_ID:
                    DisplayEnvelope(cmd);
                    break;
                // The editor window is keyed by the button's own id.
                case BTN_SETWORKENVELOPE_ID:
                    {
                        ToolWindowManager.Add(cmd.Id, cmd.Caption, new EditorRobotWorkspace(), DockStyle.Right, THIS_ADDIN_ID);
                    }
                    break;
                case POP_GENERALHELP_ID:
                case BTN_GENERALHELP_CONTENTS_ID:
                    Click_Help();
                    break;
                case BTN_GENERALHELP_PRODUCT_INFORMATION_ID:
                    RAApp.OpenURL(Resources.ProductInformationURL);
                    break;
                case BTN_GENERALHELP_CHECK_UPDATE:
                    CheckForUpdates();
                    break;
                case BTN_GENERALHELP_ABOUT_ID:
                    Click_About();
                    break;
                // Ids with no case are ignored, apart from the cursor change.
                default:
                    break;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Connects two callbacks to the current RobotGroupRoot, so the builder can ask whether a
        /// tool data is still in use and report a deleted cutter. Because these handlers are bound
        /// to that root instance, pvCloseCAMConverterPP removes this window on close.
        /// </summary>
        void Click_ToolBuilder(CommandBarButton cmd)
        {
            ToolBuilderCtrl toolBuilder = new ToolBuilderCtrl();
            toolBuilder.CheckTooldataUsing += new TooldataInUseChecker(CAMConvertMainDatas.Instance.RobotGroupRoot.CheckRsTooldataUsing);
            toolBuilder.DidDeleteCutter += new ToolBuilderCtrl.DidDeleteCutterHandler(CAMConvertMainDatas.Instance.RobotGroupRoot.DidDeleteCutter);
            ToolWindowManager.Add(cmd.Id, cmd.Caption, toolBuilder, DockStyle.Right, THIS_ADDIN_ID);
        }

        /// <summary>
        /// Adds the active task's mechanism to the selection first, then runs the host command with
        /// id WorkEnvelope, so that command runs while the mechanism is selected.
        /// </summary>
        void DisplayEnvelope(CommandBarButton cmd)
        {
            //select the mechanism
            SelectedObjects.Add(Station.ActiveStation.ActiveTask.Mechanism);

            //create a workenvelop of that object
            CommandBarButton btn = CommandBarButton.FromID("WorkEnvelope");
            btn.Execute();
        }
        /// <summary>
        /// Opens the G-code template form as a modal dialog.
        /// </summary>
        void Click_CncTemplate()
        {
            FrmGcodeTemplate frmTemp = new FrmGcodeTemplate();
            frmTemp.ShowDialog();
        }

        /// <summary>
        /// Hands CAD import to ImportCADHelper; the button argument is not used here.
        /// </summary>
        void Click_CadModel(CommandBarButton cmd)
        {           
             ImportCADHelper.ImportCADWithRS();
        }

        /// <summary>
        /// Without an open station the user gets a warning and no form opens. Accept is subscribed
        /// before ShowDialog so the callback can fire while the dialog is open, and a new form each
        /// time keeps the handler from being attached twice.
        /// </summary>
        void Click_CncCode()
        {
            if (StationEntity.CheckStation() == false)
            {
                MessageBox.Show(Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
                return;
            }
            FrmImportCNC importForm = new FrmImportCNC();
            importForm.Accept += importForm_Accept;       
            importForm.ShowDialog();
        }

        /// <summary>
        /// After an accepted import, clears the drawn point cloud, rebuilds the program tree and
        /// shows the tool path; this needs _progbrowser, which createPostTree sets during
        /// activation.
        /// </summary>
        void importForm_Accept()
        {
            GraphicDraw.Instance.DeletePointCloud();
            _progbrowser.UpdateTree();
            _progbrowser.ShowToolPath();
        }

        void Click_LoadSimulationLayout()
        {
        }

        /// <summary>
        /// The explorer is a singleton: its width is set before the window is added, then it is
        /// bound to the current robot group's calibration collection and its tree is refreshed, so
        /// every click shows the current data.
        /// </summary>
        void Click_CalibrationExplorer()
        {
            CalibrationExplorer.Instance.Width = 240;
            ToolWindowManager.Add("CalibrationExplorer", Resources.Calibrations, CalibrationExplorer.Instance,
                   DockStyle.Right, THIS_ADDIN_ID);
            CalibrationExplorer.Instance.CalibrationCollection = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection;
            CalibrationExplorer.Instance.UpdateTreeView();
        }

        /// <summary>
        /// Each mode has its own fixed window id and dock side, and a new editor over the shared
        /// collection is built on each click; both ids are removed again in pvCloseCAMConverterPP.
        /// </summary>
        void Click_Calibration(bool robotHoldWobj)
        {
            CCCalibrationCollection calibCollection = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection;
            if (robotHoldWobj)
                ToolWindowManager.Add("CalibrationCreateEditorIdRobotHoldWobj", Resources.CreateCalibrationRobotHoldWorkObject,
                    new CreateCalibEditor(calibCollection, robotHoldWobj),
                    DockStyle.Left, THIS_ADDIN_ID);
            else
                ToolWindowManager.Add("CalibrationCreateEditorIdRobotHoldTool", Resources.CreateCalibrationRobotHoldTool,
                    new CreateCalibEditor(calibCollection, robotHoldWobj),
                    DockStyle.Left, THIS_ADDIN_ID);


        }

        /// <summary>
        /// Writes the calibration collection to files in a folder of the controller that owns the
        /// configured robot's task, then shows a report dialog with the outcome.
        /// </summary>
        void Click_CalibrationExport()
        {
            RapidGenerator _generator = UIItems.Instance.Generator;
            RsIrc5Controller RCUnit = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings.Robot.Task.
                Parent as RsIrc5Controller;
            // Files go to the controller system's HOME folder, in a subfolder named after the
            // export module. For example, SystemPath\HOME\ModuleName; straight in HOME while no
            // module is named yet (no CNC file imported).
            string folder = Path.Combine(RCUnit.SystemPath, "HOME");
            folder = Path.Combine(folder, _generator._ExportSettings.exportUserDefinedAtts.ModuleName ?? string.Empty);
            CCCalibrationFormatter formatter = new CCCalibrationFormatter(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection);
            List<string> exportedFiles = null;
            string errMsg = string.Empty;
            // ToFiles returns the success flag and fills the list of written files and the error
            // text through its out parameters.
            bool exportSuccessDone = formatter.ToFiles(folder, out exportedFiles, out errMsg);
            
            // The report holds a status line (with the error text on failure), then the folder and
            // one tab-indented line per exported file; the dialog also gets the folder path.
            StringBuilder SBfilesList = new StringBuilder();
            if (exportSuccessDone)
            {
                SBfilesList.AppendLine("Export successfully done!");
            }
            else
            {
                SBfilesList.AppendLine("Export Failed: ");
                SBfilesList.AppendLine("\t" + errMsg);
            }
            SBfilesList.AppendLine("Export folder: ");
            SBfilesList.AppendLine("\t" + folder);
            SBfilesList.AppendLine("Export files:");
            foreach (string voFile in exportedFiles)
            {
                SBfilesList.AppendLine("\t" + voFile);
            }

            CalibrationExportResult result = new CalibrationExportResult(SBfilesList.ToString(), folder);
            result.ShowDialog();
        }

        /// <summary>
        /// Chooses the program and operation to edit. The nearest tree node comes first: a program
        /// node gives the whole program, an operation node gives its parent program and that
        /// operation. A set SimulationProgram overrides this and clears the operation; if still no
        /// program and exactly one exists, its node is selected and used. Example: an operation
        /// node is selected while a simulation program is set, so the editor gets the simulation
        /// program with a null operation.
        /// </summary>
        void Click_PathEdit()
        {
            ProgramGroup prog = null;
            Operation ope = null;
            TreeNodeCAM node = Browser.GetGetClosestOperationOrProgramGroup();
            if (node is TreeNodeProgramGroup)
            {
                prog = (node as TreeNodeProgramGroup)._ProgGoup;
            }
            else if(node is TreeNodeOperationGroup)
            {
                prog = (node as TreeNodeOperationGroup)._Opera.Parent;
                ope = (node as TreeNodeOperationGroup)._Opera;
            }
            if(CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram != null)
            {
                prog = CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram;
                ope = null;
            }
            if (prog == null && CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 1)
            {
                Browser.SelectNode(Browser.GetFirstProgramGroup());
                prog = Browser.GetCurrentProgramGroup();
            }
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowPathEditor(prog, ope);
             
        }

        /// <summary>
        /// LayoutMonitor places its controls using the clicked button, docked on the right under
        /// this add-in.
        /// </summary>
        void Click_StartLayout(CommandBarButton cmd)
        {
            LayoutMonitor lm = new LayoutMonitor();
            lm.UpdateControls(cmd, DockStyle.Right, THIS_ADDIN_ID);
        }

        /// <summary>
        /// This and the one-line handlers below forward to the shared RobotGroupRoot of
        /// CAMConvertMainDatas.Instance, which pvCloseCAMConverterPP sets to null, so they are
        /// meant for use while the add-in is active.
        /// </summary>
        void Click_EditStation()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowStation();
        }

        void Click_ToolSetup(CommandBarButton cmd)
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowToolSetup(cmd);
        }

        void Click_TargetConfig()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings();
        }

        void Click_Convert()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.Convert();
        }

        void Click_EditCS()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowEditCSFrm();
        }

        /// <summary>
        /// Same fallback as Click_PathEdit: with no current program and exactly one in the list,
        /// the first program node is selected. Any other case without a program shows a warning and
        /// nothing runs.
        /// </summary>
        void Click_Simulate()
        {
            //begin to simulate 
            ProgramGroup currentGroup = Browser.GetCurrentProgramGroup();

            if (currentGroup == null && CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 1)
            {
                TreeNodeProgramGroup tnpg = Browser.GetFirstProgramGroup();
                Browser.SelectNode(tnpg);
                currentGroup = Browser.GetCurrentProgramGroup();
            }
            if (currentGroup == null)
            {
                MessageBox.Show(Resources.TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM);
                return;
            }
            CAMConvertMainDatas.Instance.RobotGroupRoot.Simulation(currentGroup);
        }

        /// <summary>
        /// The template form works on the shared generator in UIItems.Instance.
        /// </summary>
        void Click_ExportTemplate()
        {
             //call a form to get more information to customize the GCODE
            ExportEntity.ShowTemplateFrm(UIItems.Instance.Generator);
        }

        void Click_ExportSettings()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowExportSetting();         
        }

        void Click_Export()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowExport();
        }



        /// <summary>
        /// Modal options form over the settings singleton; ConvertCalculator.SimTolerance is copied
        /// from these options in OnActivate.
        /// </summary>
        void Click_Options()
        {
            FrmOptions frm = new FrmOptions(UICAMConverterSettings.Instance);          
            frm.ShowDialog();
        }

        /// <summary>
        /// The static path data of UCReinterpolation is reset from the robot group's path list
        /// before a new control is created and docked.
        /// </summary>
        void Click_Reinterpolation(CommandBarButton cmd)
        {
            UCReinterpolation.ResetPath(CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList);
            ToolWindowManager.Add(cmd.Id, cmd.Caption, new UCReinterpolation(), DockStyle.Right, THIS_ADDIN_ID);
        }

        /// <summary>
        /// Plots each joint value against target index for the current program. It stops with a
        /// message when the robot group has no programs or none is selected.
        /// </summary>
        void Click_JointChart()
        {
            Logger.AddMessage("JointChart");

            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)
            {
                MessageBox.Show("The robot group is empty!");
                return;
            }
            ProgramGroup currentGroup = Browser.GetCurrentProgramGroup();

            if (currentGroup == null)
            {
                MessageBox.Show("Please select program group first!");
                return;
            }

            // The selected program is also stored on UCTargetOptimize.
            UCTargetOptimize.ProgramGroup = currentGroup;

            UCGraph graph = new UCGraph();
            List<RobotTarget> targetList = currentGroup.GetRobotTargets();
            // calculate number of points
            int nPoints = 10; // at least 10 points
            while (nPoints < targetList.Count)
                nPoints *= 2;        // needs to be power of 2

            int stepSize = 5; // 5 display points
            AxisScale[] xAxis = new AxisScale[stepSize];
            for (int z = 0; z < xAxis.Length; z++)
            {
                // Integer division spreads the five ticks over the range. Example: nPoints 40
                // gives ticks 0, 8, 16, 24, 32.
                int value = z * nPoints / stepSize;
                xAxis[z] = new AxisScale(value, value.ToString());
            }
            // The vertical scale has fixed ticks from -2 to 2 whatever the data.
            AxisScale[] yAxis = new AxisScale[5];
            yAxis[0] = new AxisScale(-2, "-2");
            yAxis[1] = new AxisScale(-1, "-1");
            yAxis[2] = new AxisScale(0, "0");
            yAxis[3] = new AxisScale(1, "1");
            yAxis[4] = new AxisScale(2, "2");

            graph.XAxis = xAxis;
            graph.YAxis = yAxis;

            // The x values are the target indices 0 to count minus one, shared by every joint
            // line.
            double[] x = new double[targetList.Count];
            for (int i = 0; i < x.Length; i++)
                x[i] = i;
            Color[] colors = {Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Cyan, Color.Blue};

            // One line per joint; the joint count comes from the first target and the colour from
            // the six-entry table by joint index.
            for (int joint=0; joint < targetList[0].Joints.Length; joint++)
            {
                double[] y = new double[targetList.Count];
                for (int i = 0; i < y.Length; i++)
                    y[i] = targetList[i].Joints[joint];
                graph.AddLine( "joint_" + joint, colors[joint], x, y);
            }

            graph.Invalidate();

            // The window is keyed by BTN_OPTIMIZER_JOINT_CHART; when Add returns a window that
            // already holds another control, the new graph replaces it.
            ToolWindow tw = ToolWindowManager.Add(BTN_OPTIMIZER_JOINT_CHART, Resources.BTN_OPTIMIZER_JOINT_CHART, 
                graph, DockStyle.Bottom,THIS_ADDIN_ID);

            if (tw.Control != graph)
            {
                tw.Control = graph;
            }
        } 
        #region help

        /// <summary>
        /// The help file is looked up under AppDir and opened with Process.Start, which lets the
        /// shell open it with the program registered for that file type; a missing file gives a
        /// message instead.
        /// </summary>
        void Click_Help()
        {
            string filename = Path.Combine(AppDir, Resources.CPP_HELP_CHM_FILE);
            if (File.Exists(filename))
            {
                System.Diagnostics.Process.Start(filename);
            }
            else
            {
                MessageBox.Show(Resources.NoHelpFileFound);
            }
        }

     
        /// <summary>
        /// The message is set only when the last version check succeeded, otherwise the dialog gets
        /// null. The checkbox shows the inverse of PromptWhenNewVersionFound and its state is
        /// written back inverted and saved. Example: with prompting on the box starts unchecked;
        /// checking it turns prompting off.
        /// </summary>
        void CheckForUpdates()
        {
            string message = null;
            if (App.VersionChecker.Result == VersionCheckResult.Succeed)
            {
                if (App.VersionChecker.HasNewVersion)
                {
                    message = string.Format(Resources.NewVersionIsReadyDoYouWantToUpdate, App.VersionChecker.Version);
                }
                else
                {
                    message = Resources.TheCurrentVersionIsTheLatest;
                }
            }
            PreLoadData preLoadData = PreLoadData.Load();            
            FmCheckForUpdates frm = new FmCheckForUpdates(App, message);
            frm.Checked = !preLoadData.PromptWhenNewVersionFound;
            frm.ShowDialog();
            preLoadData.PromptWhenNewVersionFound = !frm.Checked;
            preLoadData.Save();  
            
        }

        /// <summary>
        /// Shows the about form as a modal dialog.
        /// </summary>
        void Click_About()
        {
            FrmAbout frmAbout = new FrmAbout();
            frmAbout.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Same empty and no-selection guards as Click_JointChart. Each target is then stamped with
        /// the index of its operation in the program, so the optimizer can relate targets to
        /// operations. Example: targets of the third operation get OperationIndex 2.
        /// </summary>
        void Click_PathOptimize()
        {
			if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)	
			{
				MessageBox.Show("The robot group is empty!");
				return;
			}
			ProgramGroup currentGroup = Browser.GetCurrentProgramGroup();
			if (currentGroup == null)
			{
				MessageBox.Show("Please select program group first!");
				return;
			}
            for (int i = 0; i < currentGroup.Operationlist.Count; i++)
            {
                Operation operation = currentGroup.Operationlist[i];
                foreach (RobotTarget target in operation.theOperationData.RobotTargets)
                {
                    target.OperationIndex = i;
                }
            }
            // The program is stored on UCTargetOptimize before the control is created and docked.
            UCTargetOptimize.ProgramGroup = currentGroup;
            ToolWindowManager.Add(POP_TARGETOPTIMIZE_ID, Resources.BTN_TARGETOPTIMIZE_CAP,
                new UCTargetOptimize(), DockStyle.Right, THIS_ADDIN_ID);
        }

        #region get some necessary static member
        /// <summary>
        /// Assigned only in createPostTree when no browser window exists yet; null before the first
        /// activation.
        /// </summary>
        static ProgBrowser _progbrowser = null;
        public static ProgBrowser Browser
        {
            get { return _progbrowser; }
        }
            

        #endregion

        /// <summary>
        /// Sets the culture of the current thread to en-US, so number formatting and parsing on
        /// this thread use a dot as decimal separator.
        /// </summary>
        public override void OnLoad()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Logger.AddMessage(new LogMessage("CAM Converter Loading...", "License", LogMessageSeverity.Information));
        }


        /// <summary>
        /// Set by stn_Closed, cleared in OnActivate, and read in OnDeactivate to skip the save
        /// prompt once the station is gone.
        /// </summary>
        static bool _stationClosed = false;
        /// <summary>
        /// Detaches itself from the closing station, then runs the host's DeactivatePowerPac
        /// command with _stationClosed already set.
        /// </summary>
        static void stn_Closed(object sender, EventArgs e)
        {
            _stationClosed = true;

            Station station = (Station)sender;
            if (station != null)
            {
                station.Closed -= stn_Closed;
                //When the Station is closed, we execute the DeactivatePowerPac()
                CommandBarButton cmd = CommandBarButton.FromID("DeactivatePowerPac");
                cmd.Execute();
            }
        }

        #region Handle project object event
        /// <summary>
        /// Loads station-stored add-in data in OnActivate and writes it in OnProjectSaving;
        /// RecordExists tells whether the station has a saved record.
        /// </summary>
        StationSerializer _stationSerializer = new StationSerializer();
        /// <summary>
        /// User prompt preferences; loaded in OnActivate before the version checker can call
        /// OnVersionCheckResult.
        /// </summary>
        PreLoadData _preLoadData;

        /// <summary>
        /// Version checker callback: prompts only when the user has not turned prompting off, the
        /// check succeeded and a newer version exists. OK opens the download page; the "don't show"
        /// box is stored inverted and saved.
        /// </summary>
        void OnVersionCheckResult(MachiningVersionChecker checker)
        {
            if (_preLoadData.PromptWhenNewVersionFound && checker.Result == VersionCheckResult.Succeed && checker.HasNewVersion)
            {
                string message = string.Format(Resources.NewVersionIsReadyDoYouWantToUpdate, checker.Version);
                MessageBoxWithCheck frm = new MessageBoxWithCheck(
                    message, App.DisplayName, Resources.DontShowThisMessageOnStartup, MessageBoxButtons.OKCancel, 
                    MessageBoxDefaultButton.Button1);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    RAApp.OpenURL("http://downloads.example/products/robotstudio/downloads");
                }
                _preLoadData.PromptWhenNewVersionFound = !frm.Checked;
                _preLoadData.Save();
            }
        }
        #endregion
        /// <summary>
        /// Returns false without a valid license or open station, leaving nothing attached. Later
        /// steps run in order: prompts, event hooks, data reset, ribbon, browser, cutter and
        /// station data, then the tree refresh.
        /// </summary>
        public override bool OnActivate()
        {
            if (!LicenseChecker.IsValidLicense())
            {
                return false;
            }
            if (Station.ActiveStation == null )
            {
                return false;
            }

            // Clearing _app makes App build a fresh RAApp for this activation.
            _app = null;
            _preLoadData = PreLoadData.Load();
            // A saved record whose version parses to 0 asks for confirmation when that prompt is
            // enabled. It runs before any handler is attached, so Cancel aborts with nothing to
            // undo.
            if (_stationSerializer.RecordExists && RAHelper.ParseVersion(App.RecordVersion) == 0 && _preLoadData.PromptWhenTestVersion)
            {               
                MessageBoxWithCheck frm = new MessageBoxWithCheck(
                    Resources.InternalTestVersionPrompt, App.DisplayName, Resources.DontShowThisMessageOnStartup, 
                    MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1);
                if (frm.ShowDialog() == DialogResult.Cancel)
                {
                    return false;
                }
                _preLoadData.PromptWhenTestVersion = !frm.Checked;
                _preLoadData.Save();                
            }
            // The callback is assigned before Start so the check result has a handler.
            App.VersionChecker.OnResult = OnVersionCheckResult;
            App.VersionChecker.Start(true);

            // The save hooks strip path-editor targets and cutter geometry before the station is
            // written. OnDeactivate detaches them.
            Project.ActiveProject.Saving += new SavingProjectEventHandler(OnProjectSaving);
            Project.ActiveProject.Saved += new EventHandler(OnProjectSaved);

            // A static event, attached on each activation and removed again in OnDeactivate.
            ProjectObject.ProjectObjectChanged += new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
   
            // Lets OnDeactivate know when the station itself has gone away, so it can skip the
            // save prompt. The flag left by an earlier station is cleared.
            _stationClosed = false;
            Station.ActiveStation.Closed += stn_Closed;

            // Marks the station as modified.
            Station.ActiveStation.IsDirty = true;

            //reset the instance
            CAMConvertMainDatas.Instance.RobotGroupRoot.Reset();
            // The browser is created after the ribbon; it must exist before the UpdateTree call
            // below.
            createRibbon();
            createPostTree();
            // Load RobotBuilder tools
            CutterLib.Instance.Load();
            
            // Station-stored data is loaded after the root was reset, then the updater migrates
            // it, and the tree is refreshed to show the result.
            _stationSerializer.OnLoad();
            UpdaterManager updater = new UpdaterManager(App);
            updater.Add(new Updater_2021_1_to_2021_2());
            updater.Update();

            _progbrowser.UpdateTree();

            // Bound to the current RobotGroupRoot instance; OnDeactivate must remove it before
            // pvCloseCAMConverterPP clears that instance.
            UIEnvironment.ActiveRibbonTabChanged += new EventHandler(CAMConvertMainDatas.Instance.RobotGroupRoot.UIEnvironment_ActiveRibbonTabChanged);
            // PathEdit is pointed at this add-in's ribbon tab and browser window ids.
            PathEdit.RIBBON_TAB_ID_POWER_PAC = THIS_ADDIN_ID;
            PathEdit.POST_TREE_STRING_ID = THIS_ADDIN_ID;

            // The tolerance is copied from the options once per activation.
            ConvertCalculator.SimTolerance = UICAMConverterSettings.Instance.Options.SimTolerance;


            return true; ;
        }

        /// <summary>
        /// Clears the shared data, releases the license, hides every tool window and removes the
        /// windows that hold references to this session's data. CAMConvertMainDatas.Instance is
        /// null afterwards, so anything that reads it must be detached first.
        /// </summary>
        private static void pvCloseCAMConverterPP()
        {
            CAMConvertMainDatas.Instance = null;
            LicenseChecker.ReleaseLicense();
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.HideAll();
            // The calibration editors hold this station's collection and points, and the tool
            // builder this robot group's handlers: shown again later, they would work on data no
            // longer in use.
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Remove("CalibrationCreateEditorIdRobotHoldTool");
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Remove(BTN_TOOLBUILDER_ID);
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Remove("CalibrationCreateEditorIdRobotHoldWobj");
            Helper.ClearAllTGC();
        }
        /// <summary>
        /// Stops the version checker, then offers to save unless the station was closed. Yes runs
        /// the host save command while the save hooks are still attached, so OnProjectSaving still
        /// runs; Cancel returns false and leaves the add-in active and hooked. Any exception is
        /// logged and the method still returns true.
        /// </summary>
        public override bool OnDeactivate()
        {
            try
            {
                App.VersionChecker.Stop();
                if (!_stationClosed)
                {
                    // Ask user to save the workspace.
                    DialogResult reslt = MessageBox.Show(Resources.YouHaveUnsavedChangesInStation, App.DisplayName,
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    if (reslt == DialogResult.Yes)
                    {
                        CommandBarButton cmd = CommandBarButton.FromID("FileSave");
                        cmd.Execute();
                    }
                    else if (reslt == DialogResult.Cancel)
                        return false;
                }

                // Removed before pvCloseCAMConverterPP, which sets CAMConvertMainDatas.Instance to
                // null; a new delegate over the same instance and method matches the attached one.
                UIEnvironment.ActiveRibbonTabChanged -= new EventHandler(CAMConvertMainDatas.Instance.RobotGroupRoot.UIEnvironment_ActiveRibbonTabChanged);
                pvCloseCAMConverterPP();
                CutterLib.Instance.RemoveAllCutterGeometry();
                // The next App read after reactivation builds a new RAApp.
                _app = null;

                ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
                // Activating again on the same station attaches these again.
                Project.ActiveProject.Saving -= new SavingProjectEventHandler(OnProjectSaving);
                Project.ActiveProject.Saved -= new EventHandler(OnProjectSaved);
                Station.ActiveStation.Closed -= stn_Closed;

                // Drops the add-in's active selection.
                CCSelection.ActiveSelection = null;

            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage(ex.Message, LogMessageSeverity.Error));
            }
            return true;

        }

        /// <summary>
        /// Runs before the station is written: it lets CutterLib prepare, removes the configured
        /// base tooling's cutter geometry from the station, clears the selection and removes
        /// targets made by the path editor. The serializer then writes the add-in data, and the app
        /// version is saved only when that write succeeds.
        /// </summary>
        private void OnProjectSaving(object sender, SavingProjectEventArgs e)
        {
            Logger.AddMessage("OnProjectSaving");
            CutterLib.Instance.OnProjectSaving();
            Station ActiveStation = Station.ActiveStation;
            if (ActiveStation != null)
            {
                foreach (RsDataDeclaration act in ActiveStation.ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)))
                {
                    RsToolData toolData = (RsToolData)act;
                    Cutter cutter = CutterLib.Instance.GetCutterByRsTooldata(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.BaseTooling);
                    if (cutter != null)
                    {
                        CutterLib.Instance.DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
                    }
                }
                SelectedObjects.Clear();
                RSHelper.RemoveRsTargetsCreatedByPathEditor();
            }

            if (_stationSerializer.OnSave())
            {
                App.SaveVersion();
            }
        }

   

        /// <summary>
        /// Lets CutterLib act once the save has finished.
        /// </summary>
        private void OnProjectSaved(object sender, EventArgs e)
        {
            CutterLib.Instance.OnProjectSaved();
        }

        /// <summary>
        /// Acts only while the active ribbon tab is not this add-in's tab. A change to the
        /// configured work object pushes the settings and robot paths out again and forces a fresh
        /// preview; deleting a tool data with no parent reports the cutter deletion by its name.
        /// </summary>
        private void ProjectObject_ProjectObjectChanged(object sender, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangedEventArgs e)
        {
            if (UIEnvironment.ActiveRibbonTab.Id != PathEdit.RIBBON_TAB_ID_POWER_PAC)
            {
                if (e.ChangedObject is RsWorkObject && e.ChangeType == ProjectObjectChangeType.Changed)
                {
                    if (CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings.WorkObject ==
                        e.ChangedObject)
                    {
                        //update the data
                        CAMConvertMainDatas.Instance.RobotGroupRoot.ConvertSettingOut();

                        CAMConvertMainDatas.Instance.RobotGroupRoot.RobotpathOut();
                        Browser.ForcePreviewAllRobotPath();

                    }
                }
                else if (e.ChangedObject is RsToolData && e.ChangeType == ProjectObjectChangeType.Deleting)
                {
                    if (e.ChangedObject.Parent == null)
                    {
                        CAMConvertMainDatas.Instance.RobotGroupRoot.DidDeleteCutter(e.ChangedObject.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Activation needs the active project to be a station with at least one IRC5 controller;
        /// the reason text explains a refusal.
        /// </summary>
        public override bool CanActivate(out string reason)
        {
            Station station = Project.ActiveProject as Station;
            if (station == null)
            {
                reason = "Requires a station!";
                return false;
            }
            int nControllers = station.Irc5Controllers.Count;
            if (nControllers == 0)
            {
                reason = "Controller is not ready!";
                return false;
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// Always allowed here; the user can still cancel in OnDeactivate, which returns false.
        /// </summary>
        public override bool CanDeactivate(out string reason)
        {
            reason = "";
            return true;
        }

     
        
        #region private utility methods

        
        /// <summary>
        /// Example: an assembly loaded from a Bin folder gives Bin, then "..", then "CAM
        /// Converter"; Path.Combine leaves the ".." in the path.
        /// </summary>
        public static string AppDir
        {
            get
            {
                // The help and data folder sits beside the assembly folder, one level up, named
                // "CAM Converter". CodeBase is where the assembly was loaded from, also when the
                // host runs a shadow copy.
                return Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "..", "CAM Converter");
            }
        }

        /// <summary>
        /// Inserts the tab at index 0 so it comes first, adds four groups, their popups and
        /// buttons, hides the add-in browser for this tab and makes the tab active last. Every
        /// control gets btn_ExecuteCommand through the helper methods.
        /// </summary>
        private void createRibbon()
        {
            
                //Create a new RibbonTab
                RibbonTab tabMyRibbonTab = new RibbonTab(THIS_ADDIN_ID, Resources.THIS_ADDIN_CAP);
                //Set position 
                UIEnvironment.RibbonTabs.Insert(0, tabMyRibbonTab);

                // Create RibbonGroups and set properties
                RibbonGroup grpMainProcess = new RibbonGroup(RIBBONGROUP_MAINPROCESS_ID, Resources.RIBBONGROUP_MAINPROCESS_CAP);
                grpMainProcess.Image = Resources.ppImages.import_cnccode_32;
                RibbonGroup grpSupportTool = new RibbonGroup(RIBBONGROUP_SUPPORTTOOL_ID, Resources.RIBBONGROUP_SUPPORTTOOL_CAP);
                grpSupportTool.Image = Resources.ppImages.robotpatheditor_32;
                RibbonGroup grpAdditionalTool = new RibbonGroup(RIBBONGROUP_ADDITIONALTOOL_ID, Resources.RIBBONGROUP_ADDITIONALTOOL_CAP);
                grpAdditionalTool.Image = Resources.ppImages.calibration_32;
                RibbonGroup grpGeneralHelp = new RibbonGroup(RIBBONGROUP_GENERALHELP_ID, Resources.Help);
                grpGeneralHelp.Image = Resources.ppImages.general_helpbook_32;


                //Add the RibbonGroups to the RibbonTab
                tabMyRibbonTab.Groups.Add(grpMainProcess);
                tabMyRibbonTab.Groups.Add(grpSupportTool);
                tabMyRibbonTab.Groups.Add(grpAdditionalTool);
                tabMyRibbonTab.Groups.Add(grpGeneralHelp);

                
                //for button
                CommandBarGalleryPopup popImport = AddPopupToRibbonGroup(grpMainProcess, POP_IMPORT_ID, Resources.POP_IMPORT_CAP, Resources.POP_IMPORT_HLP, 
                    Resources.ppImages.import_cnccode_16, Resources.ppImages.import_cnccode_32);
                CommandBarGalleryPopup popStation = AddPopupToRibbonGroup(grpMainProcess, POP_STATION_ID, Resources.POP_STATION_CAP, Resources.POP_STATION_HLP, 
                    Resources.ppImages.loadstation_16, Resources.ppImages.loadstation_32);
                CommandBarGalleryPopup popConvert = AddPopupToRibbonGroup(grpMainProcess, POP_CONVERT_ID, Resources.POP_CONVERT_CAP, Resources.POP_CONVERT_HLP, 
                    Resources.ppImages.convert_16, Resources.ppImages.convert_32);
                CommandBarGalleryPopup popSimulate = AddPopupToRibbonGroup(grpMainProcess, POP_SIMULATE_ID, Resources.Simulate, Resources.POP_SIMULATE_HLP, 
                    Resources.ppImages.simulation_16, Resources.ppImages.simulation_32);
                CommandBarGalleryPopup popExport = AddPopupToRibbonGroup(grpMainProcess, POP_EXPORT_ID, Resources.POP_EXPORT_CAP, Resources.POP_EXPORT_HLP, 
                    Resources.ppImages.exportrapid_16, Resources.ppImages.exportrapid_32);


                CommandBarButton btnTargetOptimize = AddButtonToRibbonGroup(grpSupportTool, POP_TARGETOPTIMIZE_ID, Resources.BTN_TARGETOPTIMIZE_CAP, Resources.BTN_TARGETOPTIMIZE_HLP, 
                    Resources.ppImages.optimizerobotpath_16, Resources.ppImages.optimizerobotpath_32);
                // The helpers set DefaultEnabled to true on every control; this button alone is
                // switched back to start disabled.
                btnTargetOptimize.DefaultEnabled = false;
                AddButtonToRibbonGroup(grpSupportTool, POP_PATHEDITOR_ID, Resources.PathEditor, Resources.POP_PATHEDITOR_HLP, 
                    Resources.ppImages.robotpatheditor_16, Resources.ppImages.robotpatheditor_32);
                AddButtonToRibbonGroup(grpSupportTool, BTN_TOOLBUILDER_ID, Resources.BTN_TOOLBUILDER_CAP, Resources.BTN_TOOLBUILDER_HLP,
                    Resources.ppImages.toolbuilder_16, Resources.ppImages.toolbuilder_32);
                AddButtonToRibbonGroup(grpSupportTool, POP_SHOWWORKENVELOPE_ID, Resources.POP_SHOWWORKENVELOPE_CAP,
                    Resources.POP_SHOWWORKENVELOPE_HLP, Resources.ppImages.workenvelop_16, Resources.ppImages.workenvelop_32);

                // The calibration popup uses the 32-pixel image for both sizes, as do its items.
                CommandBarGalleryPopup popCalibration = AddPopupToRibbonGroup(grpAdditionalTool, POP_CALIBRATION_ID, Resources.Calibration, string.Empty,
                   Resources.ppImages.calibration_32, Resources.ppImages.calibration_32);

                // Item ids are the string literals matched in btn_ExecuteCommand.
                AddButtonToPopup(popCalibration, "BtnCalibrationExpolorer", Resources.CalibrationList, string.Empty,
                  Resources.ppImages.calibration_32, Resources.ppImages.calibration_32);
                AddButtonToPopup(popCalibration, "BtnCalibrationRobotHoldTool", Resources.CreateCalibrationRobotHoldTool, string.Empty,
                  Resources.ppImages.calibration_32, Resources.ppImages.calibration_32);
                AddButtonToPopup(popCalibration, "BtnCalibrationRobotHoldWobj", Resources.CreateCalibrationRobotHoldWorkObject, string.Empty,
                  Resources.ppImages.calibration_32, Resources.ppImages.calibration_32);
                AddButtonToPopup(popCalibration, "BtnCalibrationExport", Resources.Export, string.Empty,
                  Resources.ppImages.exportrapid_32, Resources.ppImages.exportrapid_32);



                AddButtonToRibbonGroup(grpGeneralHelp, POP_OPTIONS_ID, Resources.POP_OPTIONS_CAP, Resources.POP_OPTIONS_HLP,
                 Resources.ppImages.options_32, Resources.ppImages.options_32);

                CommandBarGalleryPopup popGeneralHelp = AddPopupToRibbonGroup(grpGeneralHelp, POP_GENERALHELP_ID, Resources.Help, "",
                    Resources.ppImages.general_helpbook_16, Resources.ppImages.general_helpbook_32);


                #region import
                AddButtonToPopup(popImport, BTN_CADMODEL_ID, Resources.BTN_CADMODEL_CAP, Resources.BTN_CADMODEL_HLP, 
                    Resources.ppImages.import_cnccode_16, Resources.ppImages.import_cnccode_32);
                AddButtonToPopup(popImport, BTN_CNCCODE_ID, Resources.BTN_CNCCODE_CAP, Resources.BTN_CNCCODE_HLP, 
                    Resources.ppImages.import_cnccode_16, Resources.ppImages.import_cnccode_32);
                #endregion
                #region station
                AddButtonToPopup(popStation, BTN_STARTLAYOUT_ID, Resources.BTN_DESIGNLAYOUT_CAP, Resources.BTN_DESIGNLAYOUT_HLP, 
                    Resources.ppImages.loadstation_16, Resources.ppImages.loadstation_32);

                AddButtonToPopup(popStation, BTN_EDITSTATION_ID, Resources.BTN_EDITSTATION_CAP, Resources.BTN_EDITSTATION_HLP, 
                    Resources.ppImages.editstation_16, Resources.ppImages.editstation_32);

                #endregion
                #region convert
                AddButtonToPopup(popConvert, BTN_TOOLSETUP_ID, Resources.BTN_TOOLSETUP_CAP, Resources.BTN_TOOLSETUP_HLP, 
                    Resources.ppImages.toolsetup_16, Resources.ppImages.toolsetup_32);

                AddButtonToPopup(popConvert, BTN_TARGETCONFIG_ID, Resources.BTN_TARGETCONFG_CAP, Resources.BTN_TARGETCONFIG_HLP, 
                    Resources.ppImages.targetconfig_16, Resources.ppImages.targetconfig_32);

                AddButtonToPopup(popConvert, BTN_CONVERT_ID, Resources.BTN_CONVERT_CAP, Resources.BTN_CONVERT_HLP, 
                    Resources.ppImages.convert_16, Resources.ppImages.convert_32);
                #endregion
                #region simulate
                AddButtonToPopup(popSimulate, BTN_SIMULATE_ID, Resources.Simulate, Resources.BTN_SIMULATE_HLP, 
                    Resources.ppImages.simulation_16, Resources.ppImages.simulation_32);
                

                AddButtonToPopup(popSimulate, BTN_EDITCOLLISIONSET_ID, Resources.BTN_EDITCOLLISIONSET_CAP, Resources.BTN_EDITCOLLISIONSET_HLP, 
                    Resources.ppImages.simulation_16, Resources.ppImages.simulation_32);


                #endregion
                #region export
                AddButtonToPopup(popExport, BTN_EXPORTTEMPLATE_ID, Resources.BTN_EXPORTTEMPLATE_CAP, Resources.BTN_EXPORTTEMPLATE_HLP,
                    Resources.ppImages.selectexporttemplate_16, Resources.ppImages.selectexporttemplate_32);
                AddButtonToPopup(popExport, BTN_EXPORTSETTINGS_ID, Resources.ExportSettings, Resources.BTN_EXPORTSETTINGS_HLP, 
                    Resources.ppImages.exportsetting_16, Resources.ppImages.exportsetting_32);
                AddButtonToPopup(popExport, BTN_EXPORT_ID, Resources.Export, Resources.BTN_EXPORT_HLP, 
                    Resources.ppImages.exportrapid_16, Resources.ppImages.exportrapid_32);
                #endregion

                #region General Help
                AddButtonToPopup(popGeneralHelp, BTN_GENERALHELP_CONTENTS_ID, Resources.Contents, "",
                    Resources.ppImages.general_help_16, Resources.ppImages.general_help_32);
                AddButtonToPopup(popGeneralHelp, BTN_GENERALHELP_PRODUCT_INFORMATION_ID, Resources.ProductInformation, "",
                    Resources.ppImages.general_help_16, Resources.ppImages.general_help_32);
                AddButtonToPopup(popGeneralHelp, BTN_GENERALHELP_CHECK_UPDATE, Resources.CheckForUpdates, "",
                    Resources.ppImages.general_help_16, Resources.ppImages.general_help_32);
                AddButtonToPopup(popGeneralHelp, BTN_GENERALHELP_ABOUT_ID, Resources.About, "",
                    Resources.ppImages.general_help_16, Resources.ppImages.general_help_32);
                #endregion
                //hide the addin browser
                HideToolWindow("AddInBrowser");

                //set to active in the end
                UIEnvironment.ActiveRibbonTab = tabMyRibbonTab;
        }
        
        /// <summary>
        /// create my robot tree to replace the addin
        /// </summary>
        private void createPostTree()
        {


            //Create our ToolWindow
            ToolWindow tw = ToolWindowManager.SearchToolWindow(THIS_ADDIN_ID);
            // An existing window is only made visible again; in that case _progbrowser keeps the
            // instance created on an earlier activation.
            if (tw == null)
            {
                _progbrowser = new ProgBrowser();
                ToolWindowManager.Add(MainClass.THIS_ADDIN_ID, Resources.THIS_ADDIN_CAP, _progbrowser, DockStyle.Left, THIS_ADDIN_ID);
            }
            else
            {
                tw.Visible = true;
            }
        }

        /// <summary>
        /// Hides the window's tab for this add-in's ribbon tab; an unknown id does nothing.
        /// </summary>
        private void HideToolWindow(string id)
        {
            ToolWindow tw = ToolWindowManager.SearchToolWindow(id);
            if (tw != null)
            {
                tw.SetTabVisibility(THIS_ADDIN_ID, false);
            }
        }

        /// <summary>
        /// The popup gets its own click-button with the same id, wired to btn_ExecuteCommand, so
        /// clicking the popup itself runs a command. The help id is also used as the help text.
        /// </summary>
        private CommandBarGalleryPopup AddPopupToRibbonGroup(RibbonGroup group, string id, string caption, string helpid, Image img16, Image img32)
        {
            CommandBarGalleryPopup p = new CommandBarGalleryPopup(id, caption);
            group.Controls.Add(p);

            p.ClickButton = new CommandBarButton(id, caption);
            p.ClickButton.Image = img16;
            p.ClickButton.LargeImage = img32;
            p.ClickButton.DefaultEnabled = true;
            p.ClickButton.HelpId = helpid;
            p.ClickButton.ExecuteCommand += new ExecuteCommandEventHandler(btn_ExecuteCommand);
            p.Enabled = CommandBarPopupEnableMode.AllItems;
            p.Image = img16;
            p.LargeImage = img32;                       
            p.HelpId = helpid;
            p.HelpText = helpid;
            p.GalleryTextPosition = GalleryTextPosition.Below;
            return p;
        }
        /// <summary>
        /// Adds an enabled button with both image sizes, uses the help id as help text and wires it
        /// to btn_ExecuteCommand.
        /// </summary>
        private CommandBarButton AddButtonToRibbonGroup(RibbonGroup group, string id, string caption, string helpid, Image img16, Image img32)
        {
            CommandBarButton btn = new CommandBarButton(id, caption);
            group.Controls.Add(btn);

            btn.Image = img16;
            btn.LargeImage = img32;
            btn.DefaultEnabled = true;
            btn.HelpId = helpid;
            btn.HelpText = helpid;
            btn.ExecuteCommand += new ExecuteCommandEventHandler(btn_ExecuteCommand);
            return btn;
        }

        /// <summary>
        /// Same as AddButtonToRibbonGroup, but the button goes into the popup's gallery.
        /// </summary>
        private CommandBarButton AddButtonToPopup(CommandBarGalleryPopup pop, string id, string caption, string helpid, Image img16, Image img32)
        {
            CommandBarButton btn = new CommandBarButton(id, caption);
            pop.GalleryControls.Add(btn);
            btn.Image = img16;
            btn.LargeImage = img32;
            btn.DefaultEnabled = true;
            btn.HelpId = helpid;
            btn.HelpText = helpid;
            btn.ExecuteCommand += new ExecuteCommandEventHandler(btn_ExecuteCommand);
            return btn;
        }
        #endregion

        #region better UI
        /// <summary>
        /// Holds the ribbon state saved by EnableUI(false) until EnableUI(true) restores it.
        /// </summary>
        private static RibbonStateSaver _ribbonstateSave = new RibbonStateSaver();



        /// <summary>
        /// With false, saves the state of this add-in's ribbon and blocks mouse input on the
        /// program browser; with true, restores the saved ribbon state and allows mouse input
        /// again. The browser must exist, so this is for use after activation.
        /// </summary>
        public static void EnableUI(bool enable)
        {
            if (enable)
            {
                _ribbonstateSave.RestoreRibbonState(THIS_ADDIN_ID);
            }
            else
            {               
                _ribbonstateSave.BackupRibbonState(THIS_ADDIN_ID);
                
            }
            _progbrowser.AllowMouse = enable;
        }
        #endregion
    }
}
