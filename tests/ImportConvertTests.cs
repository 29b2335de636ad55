using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

namespace CAMConverter.Tests
{
    /// Import of CNC code through the ribbon and the import wizard, then conversion through the
    /// ribbon's Convert and the convert dialog. The helpers are public for other jobs' tests.
    [Collection("station")]
    public class ImportConvertTests
    {
        // Two tools, two work offsets (set on the machine page: G54 at (1000, 0, 400), G55 at
        // (1000, 200, 400) in wobj0, in the robot's reach), a G2 arc. Program 1 has 6 targets
        // (rapid, 2 linear, arc via and end, linear), program 2 has 3.
        public const string GCode = "%\n(two tools)\nG90 G17 G71\nT1 M6\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100 F1200\n"
            + "G2 X150 Y50 I50 J0\nG1 X200\nT2 M6\nG55 G0 X0 Y0 Z50\nG1 Z0 F300\nX100\n";
        public static readonly double[][] Offsets = { new double[] { 1000, 0, 400 }, new double[] { 1000, 200, 400 } };

        /// Messages of the message boxes the helpers closed.
        public static readonly List<string> Messages = new List<string>();
        /// The check page's warning and overview text at the last ImportFile.
        public static string CheckWarnings, CheckOverview;

        public static string WriteFile(string name, string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), "camimp_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// Runs click while a timer drives the modal forms it opens: step gets each open form and
        /// returns true when it handled it; forms it leaves that are message boxes are closed.
        public static void Drive(Action click, Func<Form, bool> step)
        {
            var inStep = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                // A step whose click opens a modal form ticks on inside it: the other forms are
                // driven meanwhile, the form in its step is left alone.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible || !inStep.Add(f))
                    {
                        continue;
                    }
                    // The step runs after the tick: a timer does not tick again while its handler
                    // runs, and a click may open a modal form that must be driven too.
                    f.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            if (!f.IsDisposed && f.Visible && !step(f) && f.GetType().Name.Contains("MessageBox"))
                            {
                                Messages.Add(string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                                f.Close();
                            }
                        }
                        finally
                        {
                            inStep.Remove(f);
                        }
                    }));
                }
            };
            timer.Start();
            try
            {
                click();
            }
            finally
            {
                timer.Stop();
            }
        }

        /// Imports a CNC file (G-code, or APT by its extension .cls/.apt) through BtnCncCode and
        /// the wizard: the file, Next, the work offsets on the machine page when it shows, Next,
        /// the check, Accept. Returns the check page's error text.
        public static string ImportFile(string path, double[][] offsets = null)
        {
            UICAMConverterSettings.Instance.FilePathName = path;
            string errors = null;
            bool offsetsSet = false;
            Drive(() => AddInSession.Click(MainClass.BTN_CNCCODE_ID), f =>
            {
                if (f is FormSubCoordinateSetting)
                {
                    for (int i = 0; offsets != null && i < offsets.Length; i++)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            Find<NumericUpDown>(f, "m_numG5" + (4 + i) + "XYZ"[k]).Value = (decimal)offsets[i][k];
                        }
                    }
                    Find<Button>(f, "m_btnOK").PerformClick();
                    return true;
                }
                if (!(f is FrmImportCNC) || !f.Enabled)
                {
                    return f.GetType().Name == "FrmProgressBar";
                }
                Control machine = f.Controls.Find("pageCampara", true).FirstOrDefault();
                if (machine != null && !offsetsSet && offsets != null)
                {
                    offsetsSet = true;
                    Find<Button>(machine, "_subCoordButton").PerformClick();
                    return true;
                }
                Button next = Find<Button>(f, "btnNext");
                if (next.Enabled)
                {
                    next.PerformClick();
                    return true;
                }
                Control check = f.Controls.Find("pageCheck", true).FirstOrDefault();
                if (check != null)
                {
                    errors = Find<RichTextBox>(check, "m_richtextError").Text;
                    CheckWarnings = Find<RichTextBox>(check, "m_richtextWarning").Text;
                    CheckOverview = Find<RichTextBox>(check, "m_richtextOverview").Text;
                    Button accept = Find<Button>(f, "btnAccept");
                    (accept.Enabled ? accept : Find<Button>(f, "btnCancel")).PerformClick();
                }
                return true;
            });
            return errors;
        }

        public static string ImportGCode(AddInSession s, string gcode = GCode, double[][] offsets = null)
        {
            return ImportFile(WriteFile("part.nc", gcode), gcode == GCode && offsets == null ? Offsets : offsets);
        }

        /// Maps every CNC tool of the imported programs to the station tool toolName in the tool
        /// setup window (BtnConvertToolSetup), then OK.
        public static void MapTools(string toolName = "tMill")
        {
            AddInSession.Click(MainClass.BTN_TOOLSETUP_ID);
            var setup = (UCToolSetupOnly)ToolWindowManager.SearchToolWindow(MainClass.BTN_TOOLSETUP_ID).Control;
            // The session shows no main window; a form shows the tool window's control as the
            // host's dock would, which fills its grid.
            var dock = new Form();
            dock.Controls.Add(setup);
            dock.Show();
            DataGridView grid = Find<DataGridView>(setup, "dataGridView_ToolMap");
            Assert.NotEqual(0, grid.Rows.Count);
            foreach (DataGridViewRow row in grid.Rows)
            {
                row.Cells[1].Value = toolName;
            }
            Find<Button>(setup, "btnOK").PerformClick();
            dock.Close();
        }

        /// Clicks BtnConvert and converts every listed operation in the convert dialog. Returns
        /// whether the convert dialog opened; a FrmConvertWarning is answered with Cancel.
        public static bool ConvertAll(AddInSession s)
        {
            bool opened = false;
            Drive(() => AddInSession.Click(MainClass.BTN_CONVERT_ID), f =>
            {
                if (f is FrmConvertWarning)
                {
                    Messages.Add(Find<RichTextBox>(f, "m_rtext").Text);
                    Find<Button>(f, "m_btnCancel").PerformClick();
                    return true;
                }
                if (f is FrmConvertOptimize)
                {
                    opened = true;
                    Find<Button>(f, "btnConvert").PerformClick();
                    Find<Button>(f, "btnClose").PerformClick();
                    return true;
                }
                return false;
            });
            return opened;
        }

        static List<ProgramGroup> Programs(AddInSession s)
        {
            return s.RobotGroup.Programlist.Cast<ProgramGroup>().ToList();
        }

        [Fact]
        public void GCodeImportsIntoProgramGroupsAndOperations()
        {
            using (var s = new AddInSession())
            {
                Assert.Equal(string.Empty, ImportGCode(s));

                List<ProgramGroup> programs = Programs(s);
                Assert.Equal(2, programs.Count);
                Assert.Equal(new[] { 6, 3 }, programs.Select(p => p.GetToolPath().Count));
                Assert.All(programs, p => Assert.Single(p.Operationlist));
                // The work offsets from the machine page move each program.
                Assert.True((programs[0].GetToolPath()[3].Mat.Translation - new Vector3(1000 + 150 - 50 * Math.Sqrt(0.5), 50 * Math.Sqrt(0.5), 400)).Length() < 0.01);
                Assert.True((programs[1].GetToolPath()[2].Mat.Translation - new Vector3(1100, 200, 400)).Length() < 0.01);
                var tree = MainClass.Browser.Controls.OfType<TreeView>().Single();
                List<TreeNodeProgramGroup> nodes = tree.Nodes[0].Nodes.OfType<TreeNodeProgramGroup>().ToList();
                Assert.Equal(new[] { "Program 1 (part.nc)", "Program 2 (part.nc)" }, nodes.Select(n => n.Text));
                Assert.All(nodes, n => Assert.Single(n.Nodes.OfType<TreeNodeOperationGroup>()));
            }
        }

        [Fact]
        public void AptImportsIntoProgramGroupsAndOperations()
        {
            using (var s = new AddInSession())
            {
                // Two tools, a quarter circle about +z from (1100, 0) to (1150, 50); PPRINT is a word the parser does not know.
                Assert.Equal(string.Empty, ImportFile(WriteFile("part.cls", "TOOL PATH/OP1\nLOADTL/1\nFEDRAT/1200,MMPM\nRAPID\n"
                    + "GOTO/1000,0,450,0,0,1\nGOTO/1000,0,400,0,0,1\nGOTO/1100,0,400,0,0,1\nCIRCLE/1100,50,400,0,0,1,50\n"
                    + "GOTO/1150,50,400,0,0,1\nPPRINT/DONE\nLOADTL/2\nGOTO/1000,200,450,0,0,1\nGOTO/1100,200,400,0,0,1\nEND\n")));

                Assert.Contains("(PPRINT) " + DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_LINE + ":10", CheckWarnings);
                List<ProgramGroup> programs = Programs(s);
                Assert.Equal(new[] { 5, 2 }, programs.Select(p => p.GetToolPath().Count));
                Assert.Equal(e_MotionType.CircularVia, programs[0].GetToolPath()[3].Type);
                Assert.True((programs[0].GetToolPath()[3].Mat.Translation - new Vector3(1100 + 50 * Math.Sqrt(0.5), 50 - 50 * Math.Sqrt(0.5), 400)).Length() < 0.01);
                var tree = MainClass.Browser.Controls.OfType<TreeView>().Single();
                List<TreeNodeProgramGroup> nodes = tree.Nodes[0].Nodes.OfType<TreeNodeProgramGroup>().ToList();
                Assert.Equal(new[] { "Program 1 (part.cls)", "Program 2 (part.cls)" }, nodes.Select(n => n.Text));
                Assert.All(nodes, n => Assert.Single(n.Nodes.OfType<TreeNodeOperationGroup>()));
            }
        }

        [Fact]
        public void CheckPageReportsAnUnknownWordAndAnEmptyFile()
        {
            using (var s = new AddInSession())
            {
                int logged = DRAVEVIO.Robotics.RobotStudio.Logger.Messages.Count;
                Assert.Equal(string.Empty, ImportGCode(s, "G0 X0 Y0 Z50\nG1 Z0 F600\nX100 Q5\n"));
                Assert.Contains("(Q5) " + DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_LINE + ":3", CheckWarnings);
                Assert.Single(Programs(s));

                Assert.Equal(string.Empty, ImportGCode(s, ""));
                Assert.Contains("0 lines are read.", CheckOverview);
                Assert.Single(Programs(s));
                Assert.Empty(DRAVEVIO.Robotics.RobotStudio.Logger.Messages.Skip(logged));
            }
        }

        /// Brings each robot target's joints through the mechanism's forward kinematics and
        /// returns the largest distance (mm) of the tool's TCP from its tool path point in wobj.
        public static double LargestTcpError(Operation op, string tool = "tMill", string wobj = "wobj0")
        {
            RsTask task = Station.ActiveStation.ActiveTask;
            Mechanism robot = task.Mechanism;
            RsToolData toolData = StationEntity.GetToolData(task, tool);
            Matrix4 wobjFrame = StationEntity.GetWorkObject(task, wobj).ObjectFrame.GlobalMatrix;
            List<TargetInfo> toolPath = op.GetToolPath();
            double largest = 0;
            foreach (RobotTarget target in op.GetRobotPath().SelectMany(n => n.Targets))
            {
                Assert.True(robot.SetJointValues(target.Joints.Select(j => (double)j).ToArray(), false, true));
                Vector3 wanted = wobjFrame.MultiplyPoint(toolPath[target.TargetInfoIndex].Mat.Translation / 1000);
                largest = Math.Max(largest, (toolData.Frame.GlobalMatrix.Translation - wanted).Length() * 1000);
            }
            return largest;
        }

        [Fact]
        public void ConvertedRobotPathBringsTheToolOntoTheToolPath()
        {
            using (var s = new AddInSession())
            {
                ImportGCode(s);
                MapTools();
                Assert.True(ConvertAll(s));

                foreach (Operation op in Programs(s).SelectMany(p => p.Operationlist))
                {
                    Assert.Equal(NodeStatus.Right, op.Robotpath.Status);
                    Assert.Equal(op.GetToolPath().Count, op.GetRobotTargets().Count);
                    // Large joint changes (the wrist turning with the path) are warnings, not errors.
                    Assert.All(op.GetRobotTargets(), t => Assert.Contains(t.ErrorType, new[] { MotionErrorType.None, MotionErrorType.LargeJointChange }));
                    Assert.Equal(0, op.ConvertResult.OutsideReach);
                    Assert.Equal(0, op.ConvertResult.OutOfRange_Singularity);
                    Assert.Equal(op.GetRobotTargets().Count(t => t.ErrorType == MotionErrorType.LargeJointChange), op.ConvertResult.LargeJointChange);
                    double error = LargestTcpError(op);
                    Assert.True(error < 0.1, op.Name + ": TCP " + error + " mm from the tool path");
                }
            }
        }
        [Fact]
        public void PathPartlyOutOfReachMarksThoseTargets()
        {
            using (var s = new AddInSession())
            {
                ImportGCode(s, "T1 M6\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100\nX3000\n", Offsets);
                MapTools();
                Assert.True(ConvertAll(s));

                Operation op = Programs(s).Single().Operationlist.Single();
                List<RobotTarget> targets = op.GetRobotTargets();
                Assert.Equal(MotionErrorType.OutsideReach, targets.Last().ErrorType);
                Assert.All(targets.Take(3), t => Assert.NotEqual(MotionErrorType.OutsideReach, t.ErrorType));
                Assert.Equal(1, op.ConvertResult.OutsideReach);
                Assert.Equal(NodeStatus.Wrong, op.Robotpath.Status);
            }
        }

        [Fact]
        public void ConvertWithNoToolMappedWarnsAndConvertsNothing()
        {
            using (var s = new AddInSession())
            {
                // T7 is mapped by no test (the tool setup keeps mappings by tag).
                ImportGCode(s, "T7 M6\nG54 G0 X0 Y0 Z50\nG1 Z0 F600\nX100\n", Offsets);
                Messages.Clear();
                Assert.False(ConvertAll(s));

                Assert.Single(Messages);
                Assert.All(Programs(s).SelectMany(p => p.Operationlist), op => Assert.Empty(op.GetRobotPath()));
            }
        }
    }
}
