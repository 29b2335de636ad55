/*
 * Static helpers for RAPID export. They build unique numbered names, write vectors, quaternions
 * and external axis values as bracketed invariant-culture text, and turn a RobotStudio tool
 * definition into a MachToolDataInfo. They also read UDE attribute values by behavior, replace
 * %-placeholders with rule-library behaviors, build the export summary, and collect
 * force-operation start and end lines from an ExportRuleLibrary. The methods share no state; the
 * public static fields ActiveExAxis and Tolerance are not read here.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Security;
using System.IO;
using DRAVEVIO.Robotics.Math;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows;
using DRAVEVIO.Robotics.Process;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class ExportHelper
    {
        /// <summary>
        /// 通过名称列表，生成不重复的新名称
        /// </summary>
        /// <param name="originalName"></param>
        /// <param name="listUsedName"></param>
        /// <returns></returns>
        public static string GetUniqueName(string originalName, List<string> listUsedName)
        {
            // Numbering starts at 1, so the result always carries a suffix, even when originalName
            // itself is unused; an empty list gives originalName_1.
            int no = 1;
            string uniqueName = originalName + "_" + no;
            bool flag = false;
            // After each hit the number is bumped and the whole list is scanned again, because the
            // list is not sorted; with "A_1" and "A_2" used, the loop tries A_1, then A_2, and
            // returns "A_3".
            do
            {
                flag = false;
                foreach (string name in listUsedName)
                {
                    if (name.Equals(uniqueName))
                    {
                        flag = true;
                        no++;
                        uniqueName = originalName + "_" + no;
                        break;
                    }
                }

            } while (flag);
            return uniqueName;
        }

        public static string GetStringFromVector3(Vector3 vec)
        {
            // Components are joined with invariant-culture number formatting.
            string ret = string.Format(CultureInfo.InvariantCulture, "[{0},{1},{2}]", vec.x, vec.y, vec.z);
            return ret;
        }
        public static string GetStringFromQuaternion(Quaternion q)
        {
            // Components are written in q1..q4 order, the order of RAPID's orient syntax.
            string ret = string.Format(CultureInfo.InvariantCulture, "[{0},{1},{2},{3}]", q.q1, q.q2, q.q3, q.q4);
            return ret;
        }

        /// <summary>
        /// 当RobotStudio中的标准工具转数据定义导出时，将其转换为自定义工具数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static MachToolDataInfo TransRStoTool(RsToolData data)
        {
            MachToolDataInfo tool = new MachToolDataInfo();
            tool.Name = data.Name;
            tool.RobotHold = data.RobotHold;
            // Frame position is multiplied by 1000 to go from metres to millimetres; X = 0.125
            // becomes 125.
            tool.ToolFramePos = new Vector3(data.Frame.X * 1000, data.Frame.Y * 1000, data.Frame.Z * 1000);
            tool.ToolFrameRotate = new Quaternion(data.Frame.RX, data.Frame.RY, data.Frame.RZ);
            tool.Mass = data.LoadData.Mass;
            tool.CenterOfGravity = data.LoadData.Cog;
            tool.AxesOfMoment = data.LoadData.Aom;
            tool.Inertia = data.LoadData.Inertia;
            return tool;
        }

        public static bool ActiveExAxis = false;

        public static double Tolerance = 1E-6;

        /// <summary>
        /// 获得外轴值的RAPID类型字符串
        /// </summary>
        /// <param name="target"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static string GetExAxisValuesForRapid(this RobotTarget target, int units)
        {
            string[] s = new string[6];
            for (int i = 0; i < 6; i++)
            {
                // 9E9 is RAPID's marker for an unused external axis, so it is written literally
                // and not scaled by units; the check is exact equality.
                if (target.ExAxisValues[i] == 9E9)
                {
                    s[i] = "9E9";
                }
                else
                {
                    // Other values are multiplied by units, so with units 1000 a value of 0.5
                    // becomes 500.
                    s[i] = (target.ExAxisValues[i] * units).ToString(CultureInfo.InvariantCulture);
                }
            }
            // Always six elements, matching RAPID's extjoint fields eax_a to eax_f; the outer
            // Format only joins strings that are already formatted.
            return string.Format("[{0},{1},{2},{3},{4},{5}]", s[0], s[1], s[2], s[3], s[4], s[5]);
        }

        public static string getValue(this UDE ude, string behavior)
        {
            // The behavior "value" returns the UDE's own value and not an attribute's. Otherwise
            // the first attribute whose behavior matches wins, and no match gives an empty string.
            if (string.Equals(behavior, "value")) return ude._value;
            foreach (UDEAtt att in ude._UDEAtts)
            {
                if (string.Equals(att._UDEbehavior, behavior))
                {
                    return att._value;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Same first-match lookup over a bare attribute list, without the "value" shortcut.
        /// </summary>
        public static string getValue(this List<UDEAtt> udeatts, string behavior)
        {
            foreach (UDEAtt att in udeatts)
            {
                if (string.Equals(att._UDEbehavior, behavior))
                {
                    return att._value;
                }
            }
            return string.Empty;
        }

        public static string GetParse(this ExportRuleLibrary ruleLibrary, string text)
        {
            // Matches % followed by one lowercase letter or one of *, ^ or ?. Each captured
            // character is parsed as an e_CNCBehavior name, and the placeholder is replaced by
            // that rule's behavior text.
            MatchCollection mc = Regex.Matches(text, @"%([a-z*^?])");
            if (mc != null)
            {
                foreach (Match behavior in mc)
                {
                    GroupCollection gc = behavior.Groups;
                    string varStr = gc[1].Value;
                    // Replace swaps every occurrence of the placeholder at once, so a later match
                    // of the same letter finds nothing left to replace.
                    text = text.Replace("%" + varStr,
                        ruleLibrary.SearchRules((e_CNCBehavior)Enum.Parse(typeof(e_CNCBehavior), varStr))
                            ._behavior);
                }
            }
            return text;
        }


        #region 导出结果
        public static string ExportResult(this RapidGenerator exportGenerator)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Resources.ExportSuccessfullyDone);
            sb.AppendLine();
            sb.AppendFormat("{0}: \n\t", Resources.ExportFolder);
            // The folder shown is the base export folder combined with the module name.
            sb.AppendLine(Path.Combine(exportGenerator._ExportSettings.exportBaseAtts._fileFord,
                                       exportGenerator._ExportSettings.exportUserDefinedAtts.ModuleName));
            sb.AppendLine();
            sb.AppendFormat("{0}:\n", Resources.ExportFiles);
            exportGenerator.ListExportFiles.ForEach(
                fileName =>
                {
                    // Each exported name is listed with ".mod" appended.
                    sb.AppendFormat("\t{0}.mod\n", fileName);
                    return;
                }
                );

            return sb.ToString();
        }
        #endregion

        #region 导出前处理

        public static List<string> CreateForceOprStartLines(ExportRuleLibrary _ruleLibrary)
        {
            List<string> res = new List<string>();
            // With no FORCEOPRSTART rule the result is an empty list; otherwise it holds each
            // instruction's text in the rule's order.
            ExportRule forcOprStartExportRule = _ruleLibrary.SearchRules(e_CNCBehavior.FORCEOPRSTART);
            if (forcOprStartExportRule != null)
            {
                foreach (ExportInstruction inst in forcOprStartExportRule._instructions)
                {
                    var strOne = inst._Instruction;
                    res.Add(strOne);
                }
            }
            return res;
        }

        /// <summary>
        /// 取得力控操作结束行
        /// </summary>
        /// <param name="_ruleLibrary"></param>
        /// <returns></returns>
        public static List<string> CreateForceOprEndLines(ExportRuleLibrary _ruleLibrary)
        {
            List<string> res = new List<string>();
            // Mirrors CreateForceOprStartLines for the FORCEOPREND rule, again returning an empty
            // list when the rule is missing.
            ExportRule forcOprEndExportRule = _ruleLibrary.SearchRules(e_CNCBehavior.FORCEOPREND);
            if (forcOprEndExportRule != null)
            {
                foreach (ExportInstruction inst in forcOprEndExportRule._instructions)
                {
                    var strOne = inst._Instruction;
                    res.Add(strOne);
                }
            }
            return res;
        }
        #endregion
    }
}
