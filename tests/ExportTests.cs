using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.AppFx;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

namespace CAMConverter.Tests
{
    /// Export template, export settings and export of the converted robot program through the
    /// ribbon's Export popup.
    [Collection("station")]
    public class ExportTests
    {
        // One program (G54 at (1000, 0, 400)) of two operations when merging is off: each G0
        // approach starts one. The first has a G2 arc.
        const string GCode = "%\nG90 G17 G71\nT1 M6\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100 F1200\nG2 X150 Y50 I50 J0\nG1 X200\n"
            + "G0 X0 Y100 Z50\nG1 Z0 F600\nX100 F1200\n";
        static readonly double[][] Offsets = { new double[] { 1000, 0, 400 } };

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        static RapidGenerator Generator { get { return UIItems.Instance.Generator; } }

        static string ShippedTemplateDir { get { return Path.Combine(MainClass.AppDir, "CAMConvertTemplate", "Export_Template"); } }

        /// A template folder with the shipped library, a reload variant of it (target definitions
        /// in modules of their own) and an XML file that is no export library.
        static string TemplateFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "camexp_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string shipped = Path.Combine(ShippedTemplateDir, "Default_Export_Rules_Library.xml");
            File.Copy(shipped, Path.Combine(dir, "Default_Export_Rules_Library.xml"));
            var serializer = new XmlSerializer(typeof(ExportRuleLibrary));
            ExportRuleLibrary library;
            using (var reader = new StreamReader(shipped))
                library = (ExportRuleLibrary)serializer.Deserialize(reader);
            library._rules.Add(new ExportRule("EXPORTTYPE", "Reload"));
            var def = new ExportRule("TARGETDEF", "TargetDef");
            var line = new ExportInstruction("", "CONST robtarget %Target_name:=[[%Target_x, %Target_y, %Target_z],[%Target_q1, %Target_q2, %Target_q3, %Target_q4]];");
            foreach (string p in new[] { "%Target_name", "%Target_x", "%Target_y", "%Target_z", "%Target_q1", "%Target_q2", "%Target_q3", "%Target_q4" })
                line._paras.Add(new InstructionPara("", "", p));
            def._instructions.Add(line);
            library._rules.Add(def);
            using (var writer = new StreamWriter(Path.Combine(dir, "Reload_Export_Rules_Library.xml")))
                serializer.Serialize(writer, library);
            File.WriteAllText(Path.Combine(dir, "notes.xml"), "<notes/>");
            return dir;
        }

        /// A template folder whose library writes a process head line before and a process tail
        /// line after the path of every operation (the force control start and end rules).
        static string ProcessTemplateFolder()
        {
            string dir = TemplateFolder();
            string file = Path.Combine(dir, "Default_Export_Rules_Library.xml");
            var serializer = new XmlSerializer(typeof(ExportRuleLibrary));
            ExportRuleLibrary library;
            using (var reader = new StreamReader(file))
                library = (ExportRuleLibrary)serializer.Deserialize(reader);
            foreach (string behavior in new[] { "FORCEOPRSTART", "FORCEOPREND" })
            {
                var rule = new ExportRule(behavior, behavior);
                rule._instructions.Add(new ExportInstruction("", behavior == "FORCEOPRSTART" ? "HPStart;" : "HPEnd;"));
                library._rules.Add(rule);
            }
            using (var writer = new StreamWriter(file))
                serializer.Serialize(writer, library);
            return dir;
        }

        static void Import(AddInSession s)
        {
            CCOptions options = UICAMConverterSettings.Instance.Options;
            bool merge = options.MergeOperationEnabled;
            options.MergeOperationEnabled = false;
            try
            {
                Assert.Equal(string.Empty, ImportConvertTests.ImportGCode(s, GCode, Offsets));
            }
            finally
            {
                options.MergeOperationEnabled = merge;
            }
        }

        static readonly Regex Pos = new Regex(@"\[\[([-\d.E]+), ([-\d.E]+), ([-\d.E]+)\],\[([-\d.E]+), ([-\d.E]+), ([-\d.E]+), ([-\d.E]+)\]");

        // The targets written on a line, in the order written.
        static List<Vector3> Positions(string line)
        {
            return Pos.Matches(line).Cast<Match>().Select(m => new Vector3(double.Parse(m.Groups[1].Value), double.Parse(m.Groups[2].Value), double.Parse(m.Groups[3].Value))).ToList();
        }

        static void AssertAt(Vector3 written, RobotTarget target)
        {
            Vector3 p = target.MatInActiveWobj.Translation;
            Assert.True((written - p).Length() < 0.01, string.Format("{0} {1} {2} written, target at {3} {4} {5}", written.x, written.y, written.z, p.x, p.y, p.z));
        }

        /// Texts of the message boxes Run closed.
        static readonly List<string> Messages = new List<string>();

        /// Clicks id while the forms it opens are driven by step; message boxes are closed and
        /// their texts kept in Messages. Returns the export result text when a FrmExportResult
        /// showed (closed here).
        static string Run(string id, Func<Form, bool> step = null)
        {
            string result = null;
            Messages.Clear();
            ImportConvertTests.Drive(() => AddInSession.Click(id), f =>
            {
                if (f.GetType().Name.Contains("MessageBox"))
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                    return true;
                }
                if (f is FrmExportResult)
                {
                    result = Find<RichTextBox>(f, "_textBox").Text;
                    f.Close();
                    return true;
                }
                return step != null && step(f);
            });
            return result;
        }

        static List<Operation> ImportAndConvert(AddInSession s)
        {
            Import(s);
            ImportConvertTests.MapTools("tMill");
            Assert.True(ImportConvertTests.ConvertAll(s));
            List<Operation> ops = s.RobotGroup.Programlist.Cast<ProgramGroup>().Single().Operationlist.Cast<Operation>().ToList();
            Assert.Equal(2, ops.Count);
            Assert.All(ops, op => Assert.True(op.HasConvert()));
            // The module name as the import wizard's file browser sets it.
            Generator.SetCNCFileName("part");
            return ops;
        }

        static string ModuleFolder(AddInSession s, string module)
        {
            return Path.Combine(((RsIrc5Controller)s.Station.ActiveTask.Parent).SystemPath, "HOME", module);
        }

        static string[] Lines(string folder, string module)
        {
            return File.ReadAllLines(Path.Combine(folder, module + ".mod")).Select(l => l.Trim()).ToArray();
        }

        // The move lines' targets in order against the operation's robot targets.
        static void AssertMoves(IEnumerable<string> lines, Operation op)
        {
            string[] moves = lines.Where(l => l.StartsWith("Move")).ToArray();
            List<RobotInstructionNode> nodes = op.GetRobotPath();
            Assert.Equal(nodes.Count, moves.Length);
            for (int i = 0; i < nodes.Count; i++)
            {
                Assert.StartsWith(nodes[i].MotionType == MoveType.Circular ? "MoveC " : nodes[i].MotionType == MoveType.Linear ? "MoveL " : "MoveJ ", moves[i]);
                List<Vector3> written = Positions(moves[i]);
                Assert.Equal(nodes[i].Targets.Count, written.Count);
                for (int k = 0; k < written.Count; k++)
                {
                    AssertAt(written[k], nodes[i].Targets[k]);
                }
                Assert.EndsWith(", tMill \\wobj:=wobj0 ;", moves[i]);
            }
        }

        [Fact]
        public void ExportTemplateFormListsTheTemplateFolderAndSetsTheChosenTemplate()
        {
            using (var s = new AddInSession())
            {
                try
                {
                    string dir = TemplateFolder();
                    Generator.TemplateDir = dir;
                    List<string> listed = null;
                    Run(MainClass.BTN_EXPORTTEMPLATE_ID, f =>
                    {
                        if (!(f is FrmExportTemplate))
                        {
                            return false;
                        }
                        ComboBox templates = Find<ComboBox>(f, "m_CmbTemplate");
                        listed = templates.Items.Cast<string>().OrderBy(n => n).ToList();
                        templates.SelectedItem = "Reload_Export_Rules_Library.xml";
                        Find<Button>(f, "m_templateButton").PerformClick();
                        return true;
                    });

                    Assert.Equal(new[] { "Default_Export_Rules_Library.xml", "Reload_Export_Rules_Library.xml" }, listed);
                    Assert.Equal("Reload_Export_Rules_Library.xml", Generator.TemplateFileName);
                    Assert.True(File.Exists(Generator.TemplateFullPath));
                }
                finally
                {
                    UIItems.Instance.Generator = null;
                }
            }
        }

        /// Opens the export settings through BtnExportSettings, lets fill set the form's fields and
        /// clicks OK; returns whether the form was still open after OK (then it is cancelled).
        static bool Settings(Action<Form> fill)
        {
            bool open = false;
            Run(MainClass.BTN_EXPORTSETTINGS_ID, f =>
            {
                if (!(f is FrmExportSettings))
                {
                    return false;
                }
                fill(f);
                Find<Button>(f, "m_btnOK").PerformClick();
                open = f.Visible && !f.IsDisposed;
                if (open)
                {
                    Find<Button>(f, "m_btnCancel").PerformClick();
                }
                return true;
            });
            return open;
        }

        [Fact]
        public void ExportSettingsFormSavesNamesLimitAndZoneIntoTheGenerator()
        {
            using (var s = new AddInSession())
            {
                try
                {
                    Import(s);
                    bool open = Settings(f =>
                    {
                        Find<TextBox>(f, "m_txtModuleName").Text = "Main_Cell";
                        Find<TextBox>(f, "m_txtRoutineName").Text = "RunCell";
                        Find<CheckBox>(f, "m_cboxSplit").Checked = true;
                        Find<ComboBox>(f, "m_cmbMaxType").SelectedIndex = 0;
                        Find<TextBox>(f, "m_txtMax").Text = "500";
                        Find<ComboBox>(f, "m_cmbZone").SelectedItem = RapidGenerator.kCustomizedZoneName;
                        // Edit opens FrmNewZone for the customized zone.
                        ImportConvertTests.Drive(() => Find<Button>(f, "m_btnEditZone").PerformClick(), z =>
                        {
                            if (!(z is FrmNewZone))
                            {
                                return false;
                            }
                            Find<TextBox>(z, "m_textTCPpath").Text = "2.5";
                            Find<Button>(z, "button1").PerformClick();
                            return true;
                        });
                    });

                    Assert.False(open);
                    Assert.Empty(Messages);
                    ExportUserDefinedAtts atts = Generator._ExportSettings.exportUserDefinedAtts;
                    Assert.Equal("Main_Cell", atts.ModuleName);
                    Assert.Equal("RunCell", atts.RoutineName);
                    Assert.True(atts.Split);
                    Assert.Equal(0, atts.MaxType);
                    Assert.Equal(500, atts.Max);
                    Assert.Equal(RapidGenerator.kCustomizedZoneName, atts.Zone);
                    Assert.Equal(2.5, atts.ZONE.PathTcpPath);
                    Assert.Same(atts.ZONE, Generator.ZoneList.Single(z => z.Name == RapidGenerator.kCustomizedZoneName));
                    Assert.Equal(NodeStatus.Right, s.RobotGroup.Property.ExportConfig.Status);
                }
                finally
                {
                    UIItems.Instance.Generator = null;
                }
            }
        }

        [Fact]
        public void ExportWritesTheMainModuleCallingAGroupModuleForEachOperation()
        {
            using (var s = new AddInSession())
            {
                try
                {
                    List<Operation> ops = ImportAndConvert(s);
                    string folder = ModuleFolder(s, "Main_part");
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }

                    string result = Run(MainClass.BTN_EXPORT_ID);

                    Assert.Empty(Messages);
                    Assert.Contains(folder, result);
                    string[] modules = { "Main_part", "Group_001_001_000", "Group_001_002_000" };
                    Assert.Equal(modules, Generator.ListExportFiles);
                    Assert.All(modules, m => Assert.Contains(m + ".mod", result));
                    Assert.Equal(modules.OrderBy(m => m), Directory.GetFiles(folder).Select(Path.GetFileNameWithoutExtension).OrderBy(m => m));
                    string[] main = Lines(folder, "Main_part");
                    Assert.Single(main, l => l.StartsWith("PERS tooldata tMill := [TRUE,[[0,0,250],"));
                    Assert.Contains("PERS string SubFiles{2} := [\"_001_001_000\",\"_001_002_000\"];", main);
                    // The main routine loads and runs each group module in turn.
                    string[] routine = main.SkipWhile(l => l != "PROC Main()").TakeWhile(l => l != "ENDPROC").ToArray();
                    Assert.Contains("FOR i FROM 1 TO 2 DO", routine);
                    Assert.Contains("Load\\Dynamic, FilePath\\File:=\"Group\"+SubFiles{i}+\".mod\";", routine);
                    Assert.Contains("%\"Path\"+SubFiles{i}%;", routine);
                    for (int i = 0; i < 2; i++)
                    {
                        string[] group = Lines(folder, modules[i + 1]);
                        Assert.Contains("PROC " + modules[i + 1].Replace("Group", "Path") + "()", group);
                        AssertMoves(group, ops[i]);
                    }
                }
                finally
                {
                    UIItems.Instance.Generator = null;
                }
            }
        }

        [Fact]
        public void UnsplitExportIntoAFolderWithModulesAsksFirstAndDefinesTheTargetsOfEveryOperation()
        {
            using (var s = new AddInSession())
            {
                try
                {
                    List<Operation> ops = ImportAndConvert(s);
                    ExportUserDefinedAtts atts = Generator._ExportSettings.exportUserDefinedAtts;
                    atts.Split = false;
                    Generator.TemplateDir = TemplateFolder();
                    Generator.TemplateFileName = "Reload_Export_Rules_Library.xml";
                    string folder = ModuleFolder(s, "Main_part");
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, "Old.mod"), "MODULE Old\nENDMODULE\n");
                    bool asked = false;

                    string result = Run(MainClass.BTN_EXPORT_ID, f =>
                    {
                        if (!(f is FrmCheckFolder))
                        {
                            return false;
                        }
                        asked = true;
                        Find<Button>(f, "btnYes").PerformClick();
                        return true;
                    });

                    Assert.True(asked);
                    Assert.Empty(Messages);
                    Assert.Equal(new[] { "Main_part", "TargetDef" }, Generator.ListExportFiles);
                    Assert.NotNull(result);
                    string[] main = Lines(folder, "Main_part");
                    string[] routine = main.SkipWhile(l => l != "PROC Main()").TakeWhile(l => l != "ENDPROC").ToArray();
                    Assert.Contains("Load\\Dynamic, FilePath\\File:=\"TargetDef.mod\";", routine);
                    int split = ops[0].GetRobotPath().Count;
                    string[] moves = routine.Where(l => l.StartsWith("Move")).ToArray();
                    AssertMoves(moves.Take(split), ops[0]);
                    AssertMoves(moves.Skip(split), ops[1]);
                    // One definition for every target of both operations, in path order.
                    List<RobotTarget> targets = ops.SelectMany(op => op.GetRobotPath()).SelectMany(n => n.Targets).ToList();
                    string[] defs = Lines(folder, "TargetDef").Where(l => l.StartsWith("CONST robtarget")).ToArray();
                    Assert.Equal(targets.Count, defs.Length);
                    for (int i = 0; i < defs.Length; i++)
                    {
                        AssertAt(Positions(defs[i]).Single(), targets[i]);
                    }
                }
                finally
                {
                    UIItems.Instance.Generator = null;
                }
            }
        }

        [Fact]
        public void SplitExportMovesTheProcessHeadAndTailLinesIntoTheMainRoutine()
        {
            using (var s = new AddInSession())
            {
                try
                {
                    ImportAndConvert(s);
                    Generator.TemplateDir = ProcessTemplateFolder();
                    Generator.TemplateFileName = "Default_Export_Rules_Library.xml";
                    string folder = ModuleFolder(s, "Main_part");
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }

                    Run(MainClass.BTN_EXPORT_ID);

                    Assert.Empty(Messages);
                    string[] routine = Lines(folder, "Main_part").SkipWhile(l => l != "PROC Main()").TakeWhile(l => l != "ENDPROC").ToArray();
                    Assert.Equal("HPStart;", routine.First(l => l.StartsWith("HP")));
                    Assert.Equal("HPEnd;", routine.Last(l => l.StartsWith("HP")));
                    Assert.DoesNotContain(Lines(folder, "Group_001_001_000"), l => l.StartsWith("HP"));
                }
                finally
                {
                    UIItems.Instance.Generator = null;
                }
            }
        }

        [Fact]
        public void SimulationModuleCarriesTheProcessHeadAndTailLinesInItsMainRoutine()
        {
            using (var s = new AddInSession())
            {
                try
                {
                    ImportAndConvert(s);
                    Generator.TemplateDir = ProcessTemplateFolder();
                    Generator.TemplateFileName = "Default_Export_Rules_Library.xml";
                    string module = Path.Combine(Path.GetTempPath(), "RAPID", SimulationGlobal.VCModulename + ".mod");
                    File.Delete(module);

                    AddInSession.Click(MainClass.BTN_SIMULATE_ID);
                    // Closed as a user closes it, so that later sessions start with no simulation.
                    var bar = (UCProcessBar)ToolWindowManager.SearchToolWindow(Simulation.kSimulationWindowStringId).Control;
                    bar.Controls.OfType<ToolBarControl>().Single().CommandBar.Controls.OfType<CommandBarButton>().Single(b => b.Id == "Close Simulation").Execute();

                    string[] routine = File.ReadAllLines(module).Select(l => l.Trim()).SkipWhile(l => !l.StartsWith("PROC " + SimulationGlobal.VCEntryPoint)).ToArray();
                    Assert.Equal("HPStart;", routine.First(l => l.StartsWith("HP")));
                    Assert.Equal("HPEnd;", routine.Last(l => l.StartsWith("HP")));
                }
                finally
                {
                    UIItems.Instance.Generator = null;
                }
            }
        }
    }
}
