using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.CAMConvert.Test;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using Xunit;

namespace CAMConverter.Tests
{
    /// Deactivation, the add-in's data saved with the station and restored on the next activation,
    /// and the browser tree's context menus.
    [Collection("station")]
    public class SaveDeactivateTests
    {
        // G54 and G55 start a program each, every G0 approach an operation: two programs of two
        // operations, in the robot's reach through the work offsets below (mm in wobj0).
        const string GCode = "G90 G17 G71\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100 F1200\nG0 X0 Y50 Z50\nG1 Z0\nX100\n"
            + "G55 G0 X0 Y0 Z50\nG1 Z0 F300\nX100\nG0 X0 Y50 Z50\nG1 Z0\nX100\n";

        /// Programs set up as 010's Test/TestHelper does: the CNC code parsed by GCodeParser with the
        /// rule library the add-in builds in code, added with RobotGroup.AddList, converted.
        static void ImportAndConvert(AddInSession s)
        {
            string dir = Path.Combine(Path.GetTempPath(), "camsave_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var library = typeof(GcodeRuleLibraryBuilder).GetMethod("CreateHardCodeTemplate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // Read from dir + "\" + file (GcodeRuleLibraryBuilder.BuildInitLibrary) or dir/file.
            foreach (string path in new[] { Path.Combine(dir, "rules.xml"), dir + "\\rules.xml" })
            {
                using (var writer = new StreamWriter(path))
                    new XmlSerializer(typeof(GcodeRuleLibrary)).Serialize(writer, library);
            }
            var parser = new GCodeParser();
            parser.UpdateCNCRuleLibrary(dir, "rules.xml", false);
            parser.SetSubCoordSys(0, new[] { 1000.0, 0, 400 });
            parser.SetSubCoordSys(1, new[] { 1000.0, 200, 400 });
            OperationData.MergeOperationEnabled = false;
            string file = Path.Combine(dir, "part.nc");
            File.WriteAllText(file, GCode);
            var data = new RobotGroupData();
            Assert.True(parser.ParseSingleFile(file, data));
            foreach (ProgramGroupData pg in data.PathCollectionList)
                pg.ToolData = CAMConvertMainDatas.Instance.ToolSetup.GetToolData(pg.CutterTag);
            s.RobotGroup.AddList(data);
            s.RobotGroup.EnsureEmptyConvertSettings();
            TestHelper.ConvertWithDefaultSetting(s.RobotGroup.RgData);
            MainClass.Browser.UpdateTree();
        }

        public static readonly List<string> Messages = new List<string>();

        /// Runs act while a timer answers every message box with the button captioned answer;
        /// their texts go to Messages.
        static void Answer(string answer, Action act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == answer).PerformClick();
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Stop();
            }
        }

        static void Deactivate(string answer)
        {
            Messages.Clear();
            Answer(answer, () => AddInSession.Click("DeactivatePowerPac"));
        }

        static string Attribute(AddInSession s, string key)
        {
            return s.Station.ActiveTask.Attributes.ContainsAttributeKey(key) ? s.Station.ActiveTask.Attributes[key] as string : null;
        }

        // What the round trip must keep: names, tool path targets and robot path nodes.
        static List<string> Snapshot(AddInSession s)
        {
            var lines = new List<string>();
            foreach (ProgramGroup pg in s.RobotGroup.Programlist)
            {
                lines.Add(pg.Name + " " + pg.programdata.ProgName + " " + pg.programdata.ToolData.Name);
                foreach (Operation op in pg.Operationlist)
                {
                    lines.Add(op.Name + " " + op.theOperationData.OperationName);
                    lines.AddRange(op.GetToolPath().Select(t => t.Type + " " + t.Mat.Translation.x + " " + t.Mat.Translation.y + " " + t.Mat.Translation.z));
                    lines.AddRange(op.GetRobotPath().Select(n => n.Target1.ErrorType + " " + n.Target1.MatInWobj0.Translation.x + " " + n.Target1.MatInWobj0.Translation.z + " " + n.SpeedName + " " + string.Join(",", n.Target1.Joints ?? new float[0])));
                }
            }
            return lines;
        }

        [Fact]
        public void SavedProgramsAndSettingsComeBackWhenTheAddInIsActivatedAgain()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                CCOptions options = UICAMConverterSettings.Instance.Options;
                double tolerance = options.SimTolerance;
                options.SimTolerance = 0.25;
                List<string> before = Snapshot(s);
                Assert.Equal(4, s.RobotGroup.Programlist.Sum(p => p.Operationlist.Count));

                Deactivate("Yes");

                Assert.Equal(new[] { DRAVEVIO.Robotics.CAMConvert.Resources.YouHaveUnsavedChangesInStation }, Messages);
                Assert.Contains(Logger.Messages, m => m.Text == "Host command: FileSave");
                Assert.NotEmpty(Attribute(s, "__CAM_data"));
                Assert.NotEmpty(Attribute(s, "__CAM_config"));
                Assert.Equal("6.03.01", Attribute(s, "__RA__CAMConverter"));
                options.SimTolerance = 9;

                s.Reactivate();

                Assert.Equal(before, Snapshot(s));
                Assert.Equal(0.25, UICAMConverterSettings.Instance.Options.SimTolerance);
                UICAMConverterSettings.Instance.Options.SimTolerance = tolerance;
                // One save runs the add-in's saving once, however often it was activated.
                int saving = Logger.Messages.Count(m => m.Text == "OnProjectSaving");
                AddInSession.Click("FileSave");
                Assert.Equal(saving + 1, Logger.Messages.Count(m => m.Text == "OnProjectSaving"));
            }
        }

        [Fact]
        public void Explore()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                foreach (ProgramGroup pg in s.RobotGroup.Programlist)
                {
                    Console.WriteLine(pg.Name + " " + pg.programdata.ToolData?.Name);
                    foreach (Operation op in pg.Operationlist)
                        Console.WriteLine("  " + op.Name + " tp " + op.GetToolPath().Count + " rp " + op.GetRobotPath().Count + " solved " + op.CountSolvedTargetNumber());
                }
            }
        }
    }
}
