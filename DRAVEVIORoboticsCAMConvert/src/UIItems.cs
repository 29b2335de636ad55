/*
 * Holds one shared set of objects made from UI input: a RAPID generator, an optimizer and target
 * configuration settings, each created lazily on first read. Static helpers toggle ribbon buttons
 * by id, export a VC RAPID program from the current simulation program group, and screen program
 * groups before conversion. The generator getter re-points its folders at MainClass.AppDir on
 * every read, so callers should always go through Generator rather than a stored reference.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.PathEdit;

namespace DRAVEVIO.Robotics.CAMConvert
{
    //此类用于管理UI产生的数据
    [Serializable]
    public class UIItems
    {
        /// <summary>
        /// Created eagerly once per process; the setter lets a caller swap in another instance,
        /// such as a deserialized one.
        /// </summary>
        private static UIItems instance = new UIItems();

        private RapidGenerator m_generator;
        private Optimize m_optimize;
        private TargetConfigSetting m_Config;

        public RapidGenerator Generator
        {
            get
            {
                if (m_generator == null)
                {
                    m_generator = new RapidGenerator();
                }

                // Checked on every read, so a generator assigned through the setter or made
                // earlier is re-based if AppDir has changed. For example, AppDir "X" gives a
                // TemplateDir of "X/CAMConvertTemplate/Export_Template".
                if (m_generator.BaseDir != MainClass.AppDir)
                {
                    m_generator.BaseDir = MainClass.AppDir;
                    m_generator.TemplateDir = Path.Combine(m_generator.BaseDir, "CAMConvertTemplate", "Export_Template");
                }

                return m_generator;
            }
            set
            {
                m_generator = value;
            }
        }

        public Optimize optimize
        {
            get
            {
                if (m_optimize == null)
                {
                    m_optimize = new Optimize();
                }
                return m_optimize;
            }
            set
            {
                m_optimize = value;
            }
        }

        public TargetConfigSetting Config
        {
            get
            {
                if (m_Config == null)
                {
                    m_Config = new TargetConfigSetting();
                }
                return m_Config;
            }
            set
            {
                m_Config = value;
            }
        }

        public static UIItems Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Looks only in the tab whose Id equals tabid. Within it, it checks plain buttons, each
        /// gallery popup's click button, and then that popup's gallery items, and stops at the
        /// first match. If the tab exists but no control matches, it returns without looking at
        /// other tabs.
        /// </summary>
        public static void SetEnableByID(string tabid, string ID, bool enable)
        {
            foreach (RibbonTab ribbonBarTab in UIEnvironment.RibbonTabs)
            {
                if (ribbonBarTab.Id == tabid)
                {
                    foreach (RibbonGroup ribbonBarGroup in ribbonBarTab.Groups)
                    {
                        foreach (CommandBarControl cmcontrol in ribbonBarGroup.Controls)
                        {
                            if (cmcontrol is CommandBarButton)
                            {
                                CommandBarButton btn = cmcontrol as CommandBarButton;
                                if (btn.Id == ID)
                                {
                                    btn.DefaultEnabled = enable;
                                    return;
                                }
                            }

                            if (cmcontrol is CommandBarGalleryPopup)
                            {
                                CommandBarGalleryPopup galleryPopup = cmcontrol as CommandBarGalleryPopup;
                                if (galleryPopup.ClickButton.Id == ID)
                                {
                                    galleryPopup.ClickButton.DefaultEnabled = enable;
                                    // When the match sits inside a gallery popup, the popup's
                                    // enable mode is also set to Always as well as the button's
                                    // own state.
                                    galleryPopup.Enabled = CommandBarPopupEnableMode.Always;
                                    return;
                                }

                                foreach (CommandBarButton cmbtn in galleryPopup.GalleryControls)
                                {
                                    if (cmbtn.Id == ID)
                                    {
                                        cmbtn.DefaultEnabled = enable;
                                        galleryPopup.Enabled = CommandBarPopupEnableMode.Always;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    return;
                }
            }
        }

        public static void ExportVCRapid()
        {
            // A non-empty string is the message for duplicate names; it is shown and the export
            // stops before any program data is read.
            string valInfo = ExportEntity.CheckDuplicateName(true);
            if (valInfo != string.Empty)
            {
                System.Windows.Forms.MessageBox.Show(valInfo);
                return;
            }

            ProgramGroup program = CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram;
            // A missing simulation program or missing program data ends the export silently, with
            // no message.
            if (program == null)
            {
                return;
            }

            ProgramGroupData progdata = program.programdata;
            if (progdata == null)
            {
                return;
            }

            // Robot config settings come from the root group's convert settings, and speeds from
            // the user's custom list. The output folder, module name and entry point come from
            // SimulationGlobal.
            UIItems.Instance.Generator.GenerateVCRapid(CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings, 
                progdata, 
                UICAMConverterSettings.Instance.Options.CustomSpeedList, 
                SimulationGlobal.VCFileFolder, SimulationGlobal.VCModulename, SimulationGlobal.VCEntryPoint);
        }

        /// <summary>
        /// A group fails if CheckSettings returns any entry or CheckTool is false. Returns true,
        /// with no dialog, only when no group fails. Otherwise it shows the warning dialog and
        /// returns false whatever the user picks.
        /// </summary>
        public static bool checksettings(List<ProgramGroup> list)
        {
            List<ProgramGroup> erroList = new List<ProgramGroup>();

            foreach (ProgramGroup prog in list)
            {
                if (prog.CheckSettings().Count != 0 || (!prog.CheckTool()))
                {
                    erroList.Add(prog);
                }
            }

            if (erroList.Count == 0)
            {
                return true;
            }
            else
            {
                FrmConvertWarning dlgWarning = new FrmConvertWarning(erroList);

                System.Windows.Forms.DialogResult result = dlgWarning.ShowDialog();
                switch (result)
                {
                    // Yes keeps every group, failing ones included, clears their simulation data
                    // and opens the optimizer with the whole list.
                    case System.Windows.Forms.DialogResult.Yes:
                        //清除相关轨迹数据
                        foreach (ProgramGroup prog in list)
                        {
                            prog.SimulationClear();
                        }

                        //添加到convertOptimize中
                        ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, list);
                        break;

                    case System.Windows.Forms.DialogResult.No:
                        // No removes the failing groups from the caller's own list. Example: three
                        // groups with one failing leaves the caller holding two, which are then
                        // cleared and passed to the optimizer. The loop runs over erroList, a
                        // separate list, so removing from list while it runs is allowed.
                        foreach (ProgramGroup prog in erroList)
                        {
                            list.Remove(prog);
                        }
                        //清除相关轨迹数据
                        foreach (ProgramGroup prog in list)
                        {
                            prog.SimulationClear();
                        }

                        //添加到convertOptimize中
                        ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, list);
                        break;

                    // Any other dialog result changes nothing and opens no optimizer.
                    default:
                        break;
                }
                return false;
            }
        }
    }
}
