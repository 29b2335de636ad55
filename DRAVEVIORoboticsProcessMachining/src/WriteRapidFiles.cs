/*
 * Turns rule-library templates and station data into lines of RAPID code written to a
 * StreamWriter. The Format methods map one placeholder such as "%Target1_x" to text taken from a
 * move node or a target. BuildKeyWords gathers the file-level placeholders from ExportSettings and
 * ExportUserLocalAtts into a dictionary. Write_NonMoveInst looks up the rule for an e_CNCBehavior,
 * fills its placeholders from that dictionary and writes each instruction line; most Write_
 * wrappers only choose the behavior. The remaining Write_ methods emit declarations for work
 * objects, tools, zone, file path, sub-file names, speeds and process parameters, each returning a
 * line count that callers can add up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Write related RAPID files
    /// </summary>
    public static class WriteRapidFiles
    {
        #region Format RAPID keywords.
        /// <summary>
        /// Format keywords in RAPID, sucha as MoveL type.
        /// </summary>
        /// <param name="node">current node</param>
        /// <param name="para">keyword</param>
        public static string FormatMovecode(this RobotInstructionNode node, string para, MoveInstAtts settings)
        {
            // An unknown keyword returns an empty string, so a placeholder that is misspelled in a
            // rule template turns into nothing instead of failing. Numbers are written with a
            // decimal point whatever the current culture.
            string strmove = string.Empty;
            switch (para)
            {
                case "%Target1_x":
                    strmove = node.Target1.MatInActiveWobj.Translation.x.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_y":
                    strmove = node.Target1.MatInActiveWobj.Translation.y.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_z":
                    strmove = node.Target1.MatInActiveWobj.Translation.z.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q1":
                    strmove = node.Target1.MatInActiveWobj.Quaternion.q1.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q2":
                    strmove = node.Target1.MatInActiveWobj.Quaternion.q2.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q3":
                    strmove = node.Target1.MatInActiveWobj.Quaternion.q3.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q4":
                    strmove = node.Target1.MatInActiveWobj.Quaternion.q4.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_Config0":
                    // Config entries use ToString() with no culture argument, unlike the
                    // invariant-culture coordinates above.
                    strmove = node.Target1.Config[0].ToString();
                    break;
                case "%Target1_Config1":
                    strmove = node.Target1.Config[1].ToString();
                    break;
                case "%Target1_Config2":
                    strmove = node.Target1.Config[2].ToString();
                    break;
                case "%Target1_Config3":
                    strmove = node.Target1.Config[3].ToString();
                    break;
                case "%AxisIndex1":
                    // Both %AxisIndex1 and %AxisIndex2 pass 1 as the second argument, where
                    // FormateTargetDefcode passes its units argument for %AxisIndex.
                    strmove = ExportHelper.GetExAxisValuesForRapid(node.Target1, 1);
                    break;
                case "%AxisIndex2":
                    strmove = ExportHelper.GetExAxisValuesForRapid(node.Target2, 1);
                    break;
                case "%Target2_x":
                    strmove = node.Target2.MatInActiveWobj.Translation.x.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_y":
                    strmove = node.Target2.MatInActiveWobj.Translation.y.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_z":
                    strmove = node.Target2.MatInActiveWobj.Translation.z.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q1":
                    strmove = node.Target2.MatInActiveWobj.Quaternion.q1.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q2":
                    strmove = node.Target2.MatInActiveWobj.Quaternion.q2.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q3":
                    strmove = node.Target2.MatInActiveWobj.Quaternion.q3.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q4":
                    strmove = node.Target2.MatInActiveWobj.Quaternion.q4.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_Config0":
                    strmove = node.Target2.Config[0].ToString();
                    break;
                case "%Target2_Config1":
                    strmove = node.Target2.Config[1].ToString();
                    break;
                case "%Target2_Config2":
                    strmove = node.Target2.Config[2].ToString();
                    break;
                case "%Target2_Config3":
                    strmove = node.Target2.Config[3].ToString();
                    break;
                case "%Speed":
                    // %Speed, %Zone, %ActiveTool and %ActiveWobj come from the MoveInstAtts passed
                    // in, not from the node, so the caller supplies the current values for each
                    // move.
                    strmove = settings._strCurSpeed;
                    break;
                case "%Zone":
                    strmove = settings.Zone;
                    break;
                case "%ActiveTool":
                    strmove = settings.strTool;
                    break;
                case "%ActiveWobj":
                    strmove = settings.Wobj;
                    break;
                case "%Target1_name":
                    strmove = node.Target1.TargetName;
                    break;
                case "%Target2_name":
                    strmove = node.Target2.TargetName;
                    break;
            }

            return strmove;
        }

        /// <summary>
        /// Format keywords of a target definition.
        /// </summary>
        public static string FormateTargetDefcode(this RobotTarget node, string para, string operationName, int units)
        {
            // An unknown placeholder yields an empty string, as in FormatMovecode.
            string strmove = string.Empty;
            switch (para)
            {
                case "%Target_x":
                    strmove = node.MatInActiveWobj.Translation.x.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_y":
                    strmove = node.MatInActiveWobj.Translation.y.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_z":
                    strmove = node.MatInActiveWobj.Translation.z.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_q1":
                    strmove = node.MatInActiveWobj.Quaternion.q1.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_q2":
                    strmove = node.MatInActiveWobj.Quaternion.q2.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_q3":
                    strmove = node.MatInActiveWobj.Quaternion.q3.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_q4":
                    strmove = node.MatInActiveWobj.Quaternion.q4.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_Config0":
                    strmove = node.Config[0].ToString();
                    break;
                case "%Target_Config1":
                    strmove = node.Config[1].ToString();
                    break;
                case "%Target_Config2":
                    strmove = node.Config[2].ToString();
                    break;
                case "%Target_Config3":
                    strmove = node.Config[3].ToString();
                    break;
                case "%Target_exj1":
                    // The 9E9 marker is matched exactly and written literally without scaling. Any
                    // other value is multiplied by units, so with units 1000 a value of 0.25
                    // becomes "250".
                    strmove = (node.ExAxisValues[0] == 9E9 ? "9E9" : (node.ExAxisValues[0] * units).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj2":
                    strmove = (node.ExAxisValues[1] == 9E9 ? "9E9" : (node.ExAxisValues[1] * units).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj3":
                    strmove = (node.ExAxisValues[2] == 9E9 ? "9E9" : (node.ExAxisValues[2] * units).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj4":
                    strmove = (node.ExAxisValues[3] == 9E9 ? "9E9" : (node.ExAxisValues[3] * units).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj5":
                    strmove = (node.ExAxisValues[4] == 9E9 ? "9E9" : (node.ExAxisValues[4] * units).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj6":
                    strmove = (node.ExAxisValues[5] == 9E9 ? "9E9" : (node.ExAxisValues[5] * units).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%AxisIndex":
                    // The units argument is passed through here, where FormatMovecode passes 1.
                    strmove = ExportHelper.GetExAxisValuesForRapid(node, units);
                    break;
                case "%Target_name":
                    strmove = node.TargetName;
                    break;
            }

            return strmove;
        }

        /// <summary>
        /// Formats placeholders for a joint-target definition. Joint values are converted from
        /// radians to degrees, so π/2 gives "90". External axes are scaled by a fixed 1000 instead
        /// of a units argument, and an unknown placeholder yields an empty string.
        /// </summary>
        public static string FormateTargetIntoJoints(this RobotTarget node, string para, string operationName)
        {
            string strTarget = string.Empty;
            switch (para)
            {
                /***JointTarget***/
                case "%Target_j1":
                    strTarget = (node.Joints[0] / System.Math.PI * 180).ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_j2":
                    strTarget = (node.Joints[1] / System.Math.PI * 180).ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_j3":
                    strTarget = (node.Joints[2] / System.Math.PI * 180).ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_j4":
                    strTarget = (node.Joints[3] / System.Math.PI * 180).ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_j5":
                    strTarget = (node.Joints[4] / System.Math.PI * 180).ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_j6":
                    strTarget = (node.Joints[5] / System.Math.PI * 180).ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target_exj1":
                    // External axis values here are always multiplied by 1000, for example 0.5
                    // becomes 500. The 9E9 marker is written out literally, as in
                    // FormateTargetDefcode.
                    strTarget = (node.ExAxisValues[0] == 9E9 ? "9E9" : (node.ExAxisValues[0] * 1000).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj2":
                    strTarget = (node.ExAxisValues[1] == 9E9 ? "9E9" : (node.ExAxisValues[1] * 1000).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj3":
                    strTarget = (node.ExAxisValues[2] == 9E9 ? "9E9" : (node.ExAxisValues[2] * 1000).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj4":
                    strTarget = (node.ExAxisValues[3] == 9E9 ? "9E9" : (node.ExAxisValues[3] * 1000).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj5":
                    strTarget = (node.ExAxisValues[4] == 9E9 ? "9E9" : (node.ExAxisValues[4] * 1000).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%Target_exj6":
                    strTarget = (node.ExAxisValues[5] == 9E9 ? "9E9" : (node.ExAxisValues[5] * 1000).ToString(CultureInfo.InvariantCulture));
                    break;
                case "%AxisIndex":
                    // %AxisIndex passes 1 while %Target_exj1 to %Target_exj6 multiply by 1000, so
                    // the two kinds of placeholder can give different numbers for the same axis.
                    strTarget = ExportHelper.GetExAxisValuesForRapid(node, 1);
                    break;
                case "%Target_name":
                    strTarget = node.TargetName;
                    break;
            }

            return strTarget;
        }
        #endregion

        #region Dictory for the keyword
        /// <summary>
        /// Build Dictionary for keyword
        /// </summary>
        public static Dictionary<string, string> BuildKeyWords(ExportSettings settings, ExportUserLocalAtts localSettings)
        {
            // Each value is read with ToString(), so ModuleName, RoutineName, both current sub
            // names and RobotName must be non-null, or a NullReferenceException is thrown.
            Dictionary<string, string> dicKeyWords = new Dictionary<string, string>();
            dicKeyWords.Add("%ModuleName", settings.exportUserDefinedAtts.ModuleName.ToString());
            dicKeyWords.Add("%RoutineName", settings.exportUserDefinedAtts.RoutineName.ToString());

            string strFilePath = string.Empty;
            // FileFord never returns null or empty because of its "HOME/" + ModuleName fallback,
            // so %filePath always receives that getter's result.
            if (!string.IsNullOrEmpty(settings.exportUserDefinedAtts.FileFord))
            {
                strFilePath += settings.exportUserDefinedAtts.FileFord;
            }

            dicKeyWords.Add("%filePath", strFilePath);
            dicKeyWords.Add("%SubModuleName", localSettings.CurrentSubModuleName.ToString());
            dicKeyWords.Add("%SubRoutineName", localSettings.CurrentSubRoutineName.ToString());
            // %SplitNum and the sub names come from the running local state, so the dictionary
            // must be rebuilt after they change for sub-file templates to see the new values.
            dicKeyWords.Add("%SplitNum", localSettings._SplitNum.ToString());
            dicKeyWords.Add("%RobotName", settings.exportBaseAtts.RobotName.ToString());

            return dicKeyWords;
        }
        #endregion

        #region Write Non-Move Instruction
        /// <summary>
        /// Use node of Enum e_CNCBehavior as parameter to Write the noninstruction codes
        /// </summary>
        public static int Write_NonMoveInst(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords, e_CNCBehavior eBehavior)
        {
            // Counts the lines written so callers can keep a running line total. A behavior with
            // no rule writes nothing and returns 0.
            int _headLines = 0;
            ExportRule expRule = _ruleLibrary.SearchRules(eBehavior);
            if (expRule != null)
            {
                // Instructions are written in the rule's order, one line each, after all
                // placeholders in that instruction are filled.
                foreach (ExportInstruction item in expRule._instructions)
                {
                    string strInst = item._Instruction;   //返回的是Inst
                    foreach (InstructionPara subItem in item._paras)
                    {
                        // Every parameter of the rule must be a key in dicKeyWords, or the indexer
                        // throws KeyNotFoundException. Replace hits every occurrence, including
                        // inside longer placeholders: "%ModuleName" is contained in
                        // "%SubModuleName" and "%RoutineName" in "%SubRoutineName", so the order
                        // of _paras decides which placeholder gets filled.
                        strInst = strInst.Replace(subItem._paraStr, dicKeyWords[subItem._paraStr]);
                    }
                    sw.WriteLine(strInst);
                    _headLines++;
                }
            }

            return _headLines;
        }
        #endregion

        #region Write specific codes
        /// <summary>
        /// Write main file head.
        /// </summary>
        public static int Write_MainFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            // Writes the FILEHEAD rule. Like the other wrappers below, it returns the number of
            // lines written.
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.FILEHEAD);
        }

        /// <summary>
        /// The three Force wrappers write the FORCEBEFOREMAINPROC, FORCELOADDATA and
        /// FORCEBOOLDECLARE rules, whose indexes ExportRuleLibraryAtts does not cache.
        /// </summary>
        public static int Write_ForceProcBeforeMainProc(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.FORCEBEFOREMAINPROC);
        }

        public static int Write_ForceLoadData(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.FORCELOADDATA);
        }

        public static int Write_ForceBoolDeclare(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.FORCEBOOLDECLARE);
        }

        /// <summary>
        /// Write subfile head
        /// </summary>
        public static int Write_SubFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.SUBFILEHEAD);
        }

        /// <summary>
        /// Write main procedure head.
        /// </summary>
        public static int Write_MainProHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.PROHEAD);
        }

        /// <summary>
        /// Write procedure head.
        /// </summary>
        public static int Write_SubProHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.SUBPROHEAD);
        }

        /// <summary>
        /// Wrrite procedure head.
        /// </summary>
        public static int Write_ProCodeHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.PROCODEHEAD);
        }

        /// <summary>
        /// Write activate axis code.
        /// </summary>
        public static int Write_AxisAct(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, string exAxisName)
        {
            // The dictionary holds only %MechanicalUnit, so an AXISACT rule that uses any other
            // placeholder makes Write_NonMoveInst throw.
            Dictionary<string, string> dicKeyWords = new Dictionary<string, string>();
            dicKeyWords.Add("%MechanicalUnit", exAxisName);
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.AXISACT);
        }

        /// <summary>
        /// Write procedure end code.
        /// </summary>
        public static int Write_ProCodeEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.PROCODEEND);
        }

        /// <summary>
        /// Write deactivate axis code.
        /// </summary>
        public static int Write_AxisDeact(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, string exAxisName)
        {
            // Uses the same single-key dictionary as Write_AxisAct, applied to the AXISDEACT rule.
            Dictionary<string, string> dicKeyWords = new Dictionary<string, string>();
            dicKeyWords.Add("%MechanicalUnit", exAxisName);
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.AXISDEACT);
        }

        /// <summary>
        /// Write main procedure end code.
        /// </summary>
        public static int Write_ProEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.PROEND);
        }

        /// <summary>
        /// Write file end code.
        /// </summary>
        public static int Write_FileEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.FILEEND);
        }

        /// <summary>
        /// Write main procedure file head.
        /// </summary>
        public static int Write_SplitMainFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.SPLITMAINFILEHEAD);
        }

        /// <summary>
        /// Write main procedure body code.
        /// </summary>
        public static int Write_SplitMainProBody(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return sw.Write_NonMoveInst(_ruleLibrary, dicKeyWords, e_CNCBehavior.SPLITMAINPROBODY);
        }

        /// <summary>
        /// Write work object code.
        /// </summary>
        public static int Write_Wobj(this StreamWriter sw, List<WorkObjectInfo> wobjInfoList, ExportSettings settings)
        {
            // Writes one indented line per work object, its ToString() followed by ';', and
            // returns the list count. With ShowToolAndWork off, nothing is written and 0 is
            // returned.
            if (settings.exportUserDefinedAtts.ShowToolAndWork)
            {
                wobjInfoList.ForEach(item =>
                {
                    sw.WriteLine(settings.exportBaseAtts.strLineSpace + item.ToString() + ";");
                });
                return wobjInfoList.Count;
            }
            return 0;
        }

        /// <summary>
        /// Write tool code
        /// </summary>
        public static int Write_Tool(this StreamWriter sw, List<MachToolDataInfo> toolInfoList, ExportSettings settings)
        {
            // Same pattern as Write_Wobj, applied to tool data.
            if (settings.exportUserDefinedAtts.ShowToolAndWork)
            {
                toolInfoList.ForEach(item =>
                {
                    sw.WriteLine(settings.exportBaseAtts.strLineSpace + item.ToString() + ";");
                });
                return toolInfoList.Count;
            }
            return 0;
        }

        /// <summary>
        /// Write zone related code.
        /// </summary>
        public static int Write_Zone(this StreamWriter sw, ExportSettings settings)
        {
            string strDecla = string.Empty;
            // ZONE.ToString() is written with no ';' appended. The method returns 1 even when ZONE
            // is null and no line is written.
            if (settings.exportUserDefinedAtts.ZONE != null)
            {
                strDecla = settings.exportBaseAtts.strLineSpace + settings.exportUserDefinedAtts.ZONE.ToString();
                sw.WriteLine(strDecla);
            }
            return 1;
        }

        /// <summary>
        /// Write filepath definition
        /// </summary>
        public static int Write_FilepathDef(this StreamWriter sw, ExportSettings settings)
        {
            string strDecla = string.Empty;
            // FileFord falls back to "HOME/" + ModuleName, so this test passes and the line is
            // written. With FileFord "HOME/mA" and the default indent, the output is   PERS string
            // FilePath:="HOME/mA";
            if (settings.exportUserDefinedAtts.FileFord != null)
            {
                strDecla = settings.exportBaseAtts.strLineSpace + "PERS string FilePath:=\"" + settings.exportUserDefinedAtts.FileFord + "\";";
                sw.WriteLine(strDecla);
            }
            return 1;
        }

        /// <summary>
        /// Write code for targetdef
        /// </summary>
        public static int Write_LoadTargetDef(this StreamWriter sw, ExportSettings settings, string filename)
        {
            string strDecla = string.Empty;
            if (settings.exportUserDefinedAtts.FileFord != null)
            {
                // Refers to the FilePath variable declared by Write_FilepathDef. The doubled
                // backslashes in the C# literal emit single ones, so filename "TargetDef" gives
                // Load\Dynamic, FilePath\File:="TargetDef.mod";
                strDecla = settings.exportBaseAtts.strLineSpace + "Load\\Dynamic, FilePath\\File:=\"" + filename + ".mod\";";
                sw.WriteLine(strDecla);
            }
            return 1;
        }

        /// <summary>
        /// Write code for targetdef
        /// </summary>
        public static int Write_UnloadTargetDef(this StreamWriter sw, ExportSettings settings, string filename)
        {
            string strDecla = string.Empty;
            if (settings.exportUserDefinedAtts.FileFord != null)
            {
                // Builds the same path as Write_LoadTargetDef, for the UnLoad instruction.
                strDecla = settings.exportBaseAtts.strLineSpace + "UnLoad FilePath\\File:=\"" + filename + ".mod\";";
                sw.WriteLine(strDecla);
            }
            return 1;
        }

        /// <summary>
        /// Write array of file names for filenames of sub procedures.
        /// </summary>
        public static int Write_SubFileNameArray(this StreamWriter sw, List<string> listSubFiles, ExportSettings settings)
        {
            string strLine = string.Empty;
            // The guard tests Zone, not the list. The list should hold at least one name, because
            // the trailing comma is removed by dropping the last character. For ["Group1",
            // "Group2"] the line is   PERS string SubFiles{2} := ["1","2"];   with every "Group"
            // removed from each name.
            if (settings.exportUserDefinedAtts.Zone != null)
            {
                strLine = settings.exportBaseAtts.strLineSpace;
                strLine += "PERS string SubFiles{" + listSubFiles.Count.ToString() + "} := [";
                listSubFiles.ForEach(item =>
                {
                    strLine = strLine + "\"" + item.Replace("Group", "").ToString() + "\",";
                });
                strLine = strLine.Remove(strLine.Count() - 1);
                strLine += "];";
                sw.WriteLine(strLine);
            }
            return 1;
        }

        /// <summary>
        /// Write speed data in RAPID format.
        /// </summary>
        public static int Write_SpeedValue(this StreamWriter sw, List<Speedinfo> speedList, ExportSettings settings)
        {
            string varName = string.Empty;
            // Each speed's ToString() is written as it stands, with no ';' appended, unlike
            // Write_Wobj and Write_Tool.
            foreach (Speedinfo item in speedList)
            {
                varName = settings.exportBaseAtts.strLineSpace + item.ToString();
                sw.WriteLine(varName);
            }
            return speedList.Count;
        }

        /// <summary>
        /// Read process parameter, write in RAPID format.
        /// </summary>
        public static int Write_ProcessParameters(this StreamWriter sw, List<ProcessParameter> usedParameters, ProcessParameterLibrary paramLib, ExportSettings settings)
        {
            string varName = string.Empty;
            // Nothing is written when there is no library or no used parameter.
            if (paramLib != null && usedParameters.Count > 0)
            {
                try
                {
                    // Walks the library's parameters, so output follows library order. Only those
                    // whose Type and Name both match a used parameter are written.
                    foreach (ProcessParameter param in paramLib.Parameters)
                    {
                        if (usedParameters.Exists(item => item.Type == param.Type && item.Name == param.Name))
                        {
                            ParameterType paramType = paramLib.ParameterTypes.Find(item =>
                                item.Name == param.Type);
                            // The type's Statement is a template in which "%Name" and "%Value" are
                            // replaced by the parameter's name and value. A statement such as
                            // "PERS num %Name:=%Value;" with name p1 and value 5 gives "PERS num
                            // p1:=5;".
                            string strLine = paramType.Statement.Replace("%Name", param.Name);
                            strLine = strLine.Replace("%Value", param.Value);
                            varName = settings.exportBaseAtts.strLineSpace + strLine;
                            sw.WriteLine(varName);
                        }
                    }
                    // The returned count is the number of parameters in the library, not the
                    // number of lines written.
                    return paramLib.Parameters.Count;
                }
                catch (Exception e)
                {
                    // Any exception is logged with its message and the method returns 0. Lines
                    // written before the failure stay in the stream.
                    RALogger.Error("Write_ProcessParameters failed: {0}", e.Message);
                }
            }
            return 0;
        }
        #endregion
    }
}
