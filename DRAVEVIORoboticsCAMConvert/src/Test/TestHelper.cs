/*
 * Drives the CAM conversion end to end for tests. Parse reads a G-code file into a RobotGroupData
 * using the shared settings singletons, ConvertWithDefaultSetting turns each operation's tool path
 * into robot instructions, and GenerateRapidFiles writes the output files. CompareFiles and
 * AssertRapidFilesAreEqual then check generated files line by line against expected ones, after
 * ReplaceSmallNumberToZero turns tiny exponent-form numbers into 0 so floating-point noise does
 * not fail a comparison. The helpers read and write global singletons, so tests that use them
 * share state.
 */
using DRAVEVIO.Robotics.Process.Machining;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.CAMConvert.TestFramework;

namespace DRAVEVIO.Robotics.CAMConvert.Test
{
    public class TestHelper
    {
        /// <summary>
        /// Matches one digit, a fraction and a negative exponent of two or more digits. "1.5E-07"
        /// matches but "1.5E-7" does not, and because no sign is included, "-2.0E-12" becomes "-0".
        /// </summary>
        private static readonly Regex kRegexSmallNumberToZero = new Regex("\\d\\.\\d+E-\\d{2,}", RegexOptions.Compiled);

        /// <summary>
        /// Parse specified file into a robotGroup.
        /// </summary>
        /// <param name="gcodeFile"></param>
        /// <returns></returns>
        public static RobotGroupData Parse(string gcodeFile)
        {
            // The merge flag and minimum point count are static on OperationData, so they are set
            // from the settings before parsing and stay set for every later parse.
            var cmdSettings = UICAMConverterSettings.Instance;
            OperationData.MergeOperationEnabled = cmdSettings.Options.MergeOperationEnabled;
            OperationData.MinPointCount = cmdSettings.Options.MinPoints;

            var parser = new GCodeParser();

            // Loads the CNC rules from the configured template before any file is parsed.
            parser.UpdateCNCRuleLibrary(cmdSettings.ImportTemplatePath, cmdSettings.GCodeTemplateFileName, false);

            var robotGroup = new RobotGroupData();

            parser.ParseSingleFile(gcodeFile, robotGroup);

            for (int i = 0; i < robotGroup.PathCollectionList.Count; i++)
            {
                var pgData = robotGroup.PathCollectionList[i];
                // Tool data comes from ToolSetup by cutter tag, which falls back to the base
                // tooling when the tag has no usable mapping.
                pgData.ToolData = CAMConvertMainDatas.Instance.ToolSetup.GetToolData(pgData.CutterTag);
                // Names are 1-based: the first group with FileName x becomes "Program 1 (x)", and
                // its first operation becomes "Operation 1".
                pgData.ProgName = String.Format("Program {0} ({1})", i + 1, pgData.FileName);

                for (int j = 0; j < pgData.OperationDataList.Count; j++)
                {
                    var opData = pgData.OperationDataList[j];
                    opData.OperationName = String.Format("Operation {0}", j + 1);
                }
            }

            return robotGroup;
        }

        /// <summary>
        /// Convert rgData with default setting
        /// </summary>
        /// <param name="rgData"></param>
        public static void ConvertWithDefaultSetting(RobotGroupData rgData)
        {
            // One settings object is reused for every program group, and its ToolData is replaced
            // per group before that group's operations are converted.
            var pathSetting = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings();
            foreach (var pgData in rgData.PathCollectionList)
            {
                pathSetting.ToolData = pgData.ToolData;
                foreach (var opData in pgData.OperationDataList)
                {
                    List<RobotInstructionNode> resultPath;
                    var count = new ConfigurationResult();
                    var targetInfoList = opData.ToolPath;

                    int res = ConvertCalculator.ConvertTargetInfo2RobotPathNode(targetInfoList,
                        pathSetting, out resultPath, ref count);

                    // Only a zero result stores the path; on any other result the operation keeps
                    // its previous RobotPath and nothing is printed.
                    if (res == 0)
                    {
                        string msg = string.Empty;
                        msg += "Total:     " + count.Count + "\n";
                        msg += "OutReach:  " + count.OutsideReach + "\n";
                        msg += "JointError:" + count.OutOfRange_Singularity + "\n";
                        msg += "Solved:    " + count.HasConfig;

                        System.Console.WriteLine(msg);

                        // Circle correction runs on the new path before it is stored and before
                        // speeds are updated on the same list.
                        MotionOptimize.CorrectCircleUncertain(resultPath);
                        opData.RobotPath = resultPath;
                        opData.RobotPathPreviewOutofData = true;
                        //modify move speed
                        UICAMConverterSettings.Instance.Options.UpdateSpeed(resultPath, pathSetting);
                    }
                }
                // 平滑运动
                if (pgData.ToolPath.Count > 0)
                {
                    // Angle smoothing runs once per program group after all of its operations are
                    // converted, and is skipped for groups whose tool path is empty.
                    AngleContinuityInProgramGroup.AngleContinuity(pgData, pathSetting._robotConfigSettings);
                }
            }
        }

        /// <summary>
        /// Parse and convert to robot RobotGroupData.
        /// </summary>
        /// <param name="gcodeFile"></param>
        public static RobotGroupData ParseAndConvert(string gcodeFile)
        {
            var robotGroup = Parse(gcodeFile);
            ConvertWithDefaultSetting(robotGroup);
            return robotGroup;
        }

        /// <summary>
        /// Generate robot rapid files and modbus files from specified rgData.
        /// </summary>
        /// <param name="moduleName"></param>
        /// <param name="outputDir"></param>
        /// <param name="rgData"></param>
        public static void GenerateRapidFiles(string moduleName, string outputDir, RobotGroupData rgData)
        {
            // The generator is a shared instance, so these export settings persist after the call.
            var generator = UIItems.Instance.Generator;
            generator._ExportSettings.exportBaseAtts._fileFord = outputDir;
            // For moduleName "A" this yields module Main_A with routine Main, and sub-module Sub_A
            // with routine SubPath_A.
            generator._ExportSettings.exportUserDefinedAtts.ModuleName = "Main_" + moduleName;
            generator._ExportSettings.exportUserDefinedAtts.RoutineName = "Main";
            generator._ExportSettings.exportUserDefinedAtts.SubModuleName = "Sub_" + moduleName;
            generator._ExportSettings.exportUserDefinedAtts.SubRoutineName = "SubPath_" + moduleName;
            generator.GenerateRapid(
                   CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings,
                   rgData, UICAMConverterSettings.Instance.Options.CustomSpeedList);
        }

        /// <summary>
        /// Replace .NET float value e-006 to 0.
        /// </summary>
        /// <param name="src"></param>
        public static string ReplaceSmallNumberToZero(string src)
        {
            // Null passes through unchanged so CompareFiles can detect the end of a file.
            if (src == null)
            {
                return null;
            }

            return kRegexSmallNumberToZero.Replace(src, "0");
        }

        /// <summary>
        /// Compare two files.
        /// </summary>
        /// <param name="file0"></param>
        /// <param name="file1"></param>
        public static bool CompareFiles(string file0, string file1)
        {
            // Reads both files in step. A differing normalized line, or one file ending before the
            // other (null against text), returns false; true comes only when both files end
            // together.
            using (StreamReader reader0 = new StreamReader(file0))
            using (StreamReader reader1 = new StreamReader(file1))
            {
                while (true)
                {
                    var line0 = ReplaceSmallNumberToZero(reader0.ReadLine());
                    var line1 = ReplaceSmallNumberToZero(reader1.ReadLine());

                    if (line0 != line1)
                    {
                        return false;
                    }

                    if (line0 == null)
                    {
                        break;
                    }
                }
            }

            return true;
        }

        public static void AssertRapidFilesAreEqual(string expectedDir, string dir)
        {
            // Files are paired by index, so the check relies on both directory listings returning
            // names in matching order; only contents are compared, not file names.
            var files0 = Directory.GetFiles(expectedDir);
            var files1 = Directory.GetFiles(dir);
            // An empty output directory fails even if the expected directory is empty too.
            Assert.IsTrue(files1 != null && files1.Length > 0);
            Assert.AreEqual(files0.Length, files1.Length);

            for (int i = 0; i < files1.Length; i++)
            {
                Assert.IsTrue(CompareFiles(files0[i], files1[i]));
            }
        }

        public static void ExportTestSetting()
        {
        }
    }
}
