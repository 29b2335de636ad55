/*
 * Holds the settings used when exporting RAPID code, plus extension methods that fill them with
 * defaults and copy them. ExportSettings bundles three groups: indexes cached from a rule library,
 * base values, and user-chosen options. Its constructor resets the base and user groups, while the
 * rule-library group keeps zeros until UpdateValues is called with a library. ExportUserLocalAtts
 * is a separate group of running counters and current names, reset by its own constructor and not
 * part of ExportSettings. The Clone methods build new objects field by field, with fresh axis
 * lists, so editing a clone's lists leaves the source untouched; MoveInstAtts carries the speed,
 * zone, tool and work object for one move instruction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Some functions for ExportSetting
    /// </summary>
    public static class ExportSettingsHelper
    {
        /// <summary>
        /// Caches what the rule library's GetInstructionNum returns for ten e_CNCBehavior values,
        /// so later steps read a field instead of querying the library again. Behaviors such as
        /// SUBFILEHEAD, SUBPROHEAD and the force-control ones are not cached here. The cached
        /// values no longer match if the library changes after this call.
        /// </summary>
        public static void UpdateValues(this ExportRuleLibraryAtts settings, ExportRuleLibrary _ruleLibrary)
        {
            settings._FileHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.FILEHEAD);
            settings._SplitMainFileHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.SPLITMAINFILEHEAD);
            settings._ProHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROHEAD);
            settings._ProCodeHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROCODEHEAD);
            settings._SplitMainProbody_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.SPLITMAINPROBODY);
            settings._ProCodeEnd_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROCODEEND);
            settings._ProEnd_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROEND);
            settings._FileEnd_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.FILEEND);
            settings._AxisAct_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.AXISACT);
            settings._AxisDeact_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.AXISDEACT);
        }

        /// <summary>
        /// Copies all ten cached values into a new object; being plain ints, they are independent
        /// of the source afterwards.
        /// </summary>
        public static ExportRuleLibraryAtts Clone(this ExportRuleLibraryAtts settings)
        {
            ExportRuleLibraryAtts atts = new ExportRuleLibraryAtts
            {
                _FileHead_Num = settings._FileHead_Num,
                _SplitMainFileHead_Num = settings._SplitMainFileHead_Num,
                _ProHead_Num = settings._ProHead_Num,
                _ProCodeHead_Num = settings._ProCodeHead_Num,
                _SplitMainProbody_Num = settings._SplitMainProbody_Num,
                _ProCodeEnd_Num = settings._ProCodeEnd_Num,
                _ProEnd_Num = settings._ProEnd_Num,
                _FileEnd_Num = settings._FileEnd_Num,
                _AxisAct_Num = settings._AxisAct_Num,
                _AxisDeact_Num = settings._AxisDeact_Num
            };
            return atts;
        }

        /// <summary>
        /// Resets the base settings to defaults. Both axis lists are replaced with new empty lists
        /// rather than cleared, so a list still held elsewhere keeps its items.
        /// </summary>
        public static void UpdateValues(this ExportBaseAtts settings)
        {
            settings.AxisNameList = new List<string>();
            settings.AxisIndexList = new List<int>();
            settings.RobotName = "R_12";
            settings.strLineSpace = "  ";//两个空格表示代码对齐
            settings._fileFord = string.Empty;
            settings._strdefaultSpeed = "customized_speeddata";
        }

        /// <summary>
        /// AxisNameList and AxisIndexList must both be non-null here, since each is walked with
        /// foreach. New lists are built and filled item by item, so the clone owns its own lists.
        /// </summary>
        public static ExportBaseAtts Clone(this ExportBaseAtts settings)
        {
            ExportBaseAtts atts = new ExportBaseAtts();
            atts.AxisNameList = new List<string>();
            foreach (string item in settings.AxisNameList)
            {
                atts.AxisNameList.Add(item);
            }
            atts.AxisIndexList = new List<int>();
            foreach (int item in settings.AxisIndexList)
            {
                atts.AxisIndexList.Add(item);
            }
            atts.RobotName = settings.RobotName;
            atts.strLineSpace = settings.strLineSpace;
            atts._fileFord = settings._fileFord;
            atts._strdefaultSpeed = settings._strdefaultSpeed;
            return atts;
        }

        /// <summary>
        /// Sets the user options to their defaults. The zone name is written both to ZONE.Name and
        /// to Zone, so the name used in move instructions matches the declared zone data. Module,
        /// routine, speed and target fields are not touched.
        /// </summary>
        public static void updateValues(this ExportUserDefinedAtts settings)
        {
            settings.Max = 0;
            settings.MaxType = 0;
            settings.Split = true;
            settings.ShowToolAndWork = true;
            settings.UseSpeed = false;
            settings.MaxLineCountInSubFile = -1;
            Zoneinfo defaultZone = new Zoneinfo();
            defaultZone.Name = "customized_zone";
            defaultZone.PathTcpPath = 1;
            defaultZone.PathOrientation = 15;
            defaultZone.PathExiAxis = 15;
            defaultZone.Orientation = 1.5;
            defaultZone.LinearAxis = 15;
            defaultZone.RotatingAxis = 1.5;
            settings.ZONE = defaultZone;
            settings.Zone = defaultZone.Name;
        }

        /// <summary>
        /// Adjusts the options for a simulation export: splitting on with Max 1500 and MaxType 0,
        /// the given module and routine names, fixed sub-module and sub-routine names, and speed
        /// use off. Zone, ZONE and every other field keep whatever they held before.
        /// </summary>
        public static void updateValuesforVCSimulation(this ExportUserDefinedAtts settings, string mname, string rname)
        {
            settings.Split = true;
            settings.MaxType = 0;
            settings.Max = 1500;
            settings.ModuleName = mname;
            settings.RoutineName = rname;
            settings.SubModuleName = "mVC_sim_m";
            settings.SubRoutineName = "mVC_sim_r";
            settings.UseSpeed = false;
        }

        /// <summary>
        /// Copies every user option. FileFord is read through its getter, so when no folder was set
        /// the clone stores the derived "HOME/" + ModuleName as an explicit value. With ModuleName
        /// "mA" the clone holds "HOME/mA" and keeps it even if its own ModuleName is later changed.
        /// ZONE and Speed are assigned, not rebuilt.
        /// </summary>
        public static ExportUserDefinedAtts Clone(this ExportUserDefinedAtts settings)
        {
            ExportUserDefinedAtts atts = new ExportUserDefinedAtts
            {
                Max = settings.Max,
                MaxType = settings.MaxType,
                Split = settings.Split,
                Zone = settings.Zone,
                ShowToolAndWork = settings.ShowToolAndWork,
                UseSpeed = settings.UseSpeed,
                ModuleName = settings.ModuleName,
                RoutineName = settings.RoutineName,
                SubModuleName = settings.SubModuleName,
                SubRoutineName = settings.SubRoutineName,
                Speed = settings.Speed,
                MaxLineCountInSubFile = settings.MaxLineCountInSubFile,
                ZONE = settings.ZONE,
                FileFord = settings.FileFord,
                TargetFileName = settings.TargetFileName,
                TargetModuleName = settings.TargetModuleName,
                ExportTarget = settings.ExportTarget,
                ForceControl = settings.ForceControl,
            };
            return atts;
        }

        /// <summary>
        /// Resets all running counters to zero, both current names to empty and both operation
        /// flags to false.
        /// </summary>
        public static void updateValues(this ExportUserLocalAtts settings)
        {
            settings._strCurSpeed = string.Empty;
            settings._SplitNum = 0;
            settings._SplitCount = 0;
            settings._Linecount = 0;
            settings._operationNum = 0;
            settings._curoperation = 0;
            settings.CurrentSubModuleName = string.Empty;
            settings.CurrentSubRoutineName = string.Empty;
            settings.lineNumEachB = 0;
            settings._fullNum = 0;
            settings.FirstOperation = false;
            settings.EndOperation = false;
        }

        public static ExportUserLocalAtts Clone(this ExportUserLocalAtts settings)
        {
            ExportUserLocalAtts atts = new ExportUserLocalAtts
            {
                _strCurSpeed = settings._strCurSpeed,
                _SplitNum = settings._SplitNum,
                _SplitCount = settings._SplitCount,
                _Linecount = settings._Linecount,
                _operationNum = settings._operationNum,
                _curoperation = settings._curoperation,
                CurrentSubModuleName = settings.CurrentSubModuleName,
                CurrentSubRoutineName = settings.CurrentSubRoutineName,
                lineNumEachB = settings.lineNumEachB,
                _fullNum = settings._fullNum,
                FirstOperation = settings.FirstOperation,
                EndOperation = settings.EndOperation
            };
            return atts;
        }

        /// <summary>
        /// Resets only the base and user-defined groups. The rule-library indexes need a library
        /// and are set by the overload below.
        /// </summary>
        public static void UpdateValues(this ExportSettings settings)
        {
            settings.exportBaseAtts.UpdateValues();
            settings.exportUserDefinedAtts.updateValues();
        }

        public static void UpdateValues(this ExportSettings settings, ExportRuleLibrary ruleLibrary)
        {
            settings.exportRuleLibraryAtts.UpdateValues(ruleLibrary);
        }

        /// <summary>
        /// The new ExportSettings first runs its constructor, which fills in defaults; its three
        /// groups are then replaced by clones of the source's groups.
        /// </summary>
        public static ExportSettings Clone(this ExportSettings settings)
        {
            ExportSettings s = new ExportSettings
            {
                exportRuleLibraryAtts = settings.exportRuleLibraryAtts.Clone(),
                exportBaseAtts = settings.exportBaseAtts.Clone(),
                exportUserDefinedAtts = settings.exportUserDefinedAtts.Clone()
            };

            return s;
        }
    }

    /// <summary>
    /// RuleLibrary related setting, precalculated indexes.
    /// </summary>
    [Serializable]
    public class ExportRuleLibraryAtts
    {
        /// <summary>
        /// Each field holds the GetInstructionNum result for the e_CNCBehavior of the same name.
        /// All are zero until UpdateValues runs with a rule library.
        /// </summary>
        public int _FileHead_Num;
        public int _SplitMainFileHead_Num;
        public int _ProHead_Num;
        public int _ProCodeHead_Num;
        public int _SplitMainProbody_Num;
        public int _ProCodeEnd_Num;
        public int _ProEnd_Num;
        public int _FileEnd_Num;
        public int _AxisAct_Num;
        public int _AxisDeact_Num;
    }

    /// <summary>
    /// Base settings
    /// </summary>
    [Serializable]
    public class ExportBaseAtts
    {
        /// <summary>
        /// Prefix that the Write_ methods in WriteRapidFiles put in front of each declaration line.
        /// </summary>
        public string strLineSpace;
        public List<string> AxisNameList;
        public List<int> AxisIndexList;
        public string RobotName;
        public string _fileFord;
        public string _strdefaultSpeed; //that's the name for Rapid Code
    }

    /// <summary>
    /// User defined Atts
    /// </summary>
    [Serializable]
    public class ExportUserDefinedAtts
    {
        public int Max;
        public int MaxType;
        public bool Split;
        public string Zone;
        public bool ShowToolAndWork;
        public bool UseSpeed;
        public string ModuleName;
        public string RoutineName;
        public string SubModuleName;
        public string SubRoutineName;
        public Speedinfo Speed;
        public Zoneinfo ZONE;
        public int MaxLineCountInSubFile;
        
        /// <summary>
        /// equal to "HOME/" + ModuleName, if not set.
        /// </summary>
        public string FileFord
        {
            // Falls back to "HOME/" + ModuleName when no folder is stored, so the getter never
            // returns null; with ModuleName null the result is "HOME/".
            get
            {
                if (String.IsNullOrEmpty(_relativeDir))
                {
                    return "HOME/" + ModuleName;
                }
                else
                {
                    return _relativeDir;
                }
            }
            set
            {
                this._relativeDir = value;
            }
        }
        /// <summary>
        /// Skipped by binary serialization, so after a binary round trip FileFord falls back to the
        /// derived path. XmlSerializer instead writes the public FileFord property and restores it
        /// through the setter.
        /// </summary>
        [NonSerialized, XmlIgnore]
        string _relativeDir;

        public string TargetFileName = "TargetDef";
        /// <summary>
        /// Initialized from the static TARGETMODULENAME when an instance is created. Changing the
        /// static later affects only objects created afterwards.
        /// </summary>
        public string TargetModuleName = TARGETMODULENAME;

        public static string TARGETMODULENAME = "TargetDef";

        public bool ExportTarget;
        public bool ForceControl = true;//	whether	use	force control
    }

    /// <summary>
    /// Local attributes
    /// </summary>
    [Serializable]
    public class ExportUserLocalAtts
    {
        public string _strCurSpeed;
        public int _SplitNum;
        public int _SplitCount;
        public int _fullNum;
        public int _Linecount;
        public int _operationNum;
        public int _curoperation;
        public string CurrentSubModuleName;
        public string CurrentSubRoutineName;
        public double lineNumEachB;
        public bool FirstOperation;
        public bool EndOperation;

        /// <summary>
        /// Construct function
        /// </summary>
        public ExportUserLocalAtts()
        {
            // Starts every instance with counters at zero, names empty and flags false, ready for
            // a fresh export.
            ExportSettingsHelper.updateValues(this);
        }
    }

    /// <summary>
    /// Class of ExportSetting used for exporting. 
    /// </summary>
    [Serializable]
    public class ExportSettings
    {
        /// <summary>
        /// Field initializers run before the constructor body, so UpdateValues finds these groups
        /// already non-null.
        /// </summary>
        public ExportRuleLibraryAtts exportRuleLibraryAtts = new ExportRuleLibraryAtts();
        public ExportBaseAtts exportBaseAtts = new ExportBaseAtts();
        public ExportUserDefinedAtts exportUserDefinedAtts = new ExportUserDefinedAtts();

        /// <summary>
        /// Construct function
        /// </summary>
        public ExportSettings()
        {
            this.UpdateValues();
        }
    }

    /// <summary>
    /// Attributes used for current Move Instruction
    /// </summary>
    public struct MoveInstAtts : IDisposable
    {
        public string _strCurSpeed;
        public string Zone; //current Z value
        public string strTool;
        public string Wobj;

        public MoveInstAtts(string speed, string zone, string tool, string wobj)
        {
            this._strCurSpeed = speed;
            this.Zone = zone;
            this.strTool = tool;
            this.Wobj = wobj;
        }


        /// <summary>
        /// Releases nothing; it only lets the struct be used in a using statement.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
