using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.CAMConvert.Test;
using DRAVEVIO.Robotics.Process.Motion;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

namespace CAMConverter.Tests
{
    [Collection("station")]
    public class SimulateOptimizeTests
    {
        // Four targets of one operation in the XY plane: start, X100, Y50, X0.
        const string GCode = "G90 G17 G71\nG54 G0 X0 Y0 Z0\nG1 X100 F1200\nY50\nX0\n";

        /// The program imported through the wizard (G54 at (1000, 0, 400) in wobj0), its tool mapped
        /// to tMill and converted, with ImportConvertTests' helpers.
        static void ImportAndConvert(AddInSession s)
        {
            Assert.Equal(string.Empty, ImportConvertTests.ImportGCode(s, GCode, new[] { new double[] { 1000, 0, 400 } }));
            // What the wizard's file dialog does when a file is picked (the helper sets the path).
            UIItems.Instance.Generator.SetCNCFileName(UICAMConverterSettings.Instance.FileNameWithoutExt);
            ImportConvertTests.MapTools();
            Assert.True(ImportConvertTests.ConvertAll(s));
        }

        static UCProcessBar Bar()
        {
            return (UCProcessBar)ToolWindowManager.SearchToolWindow(Simulation.kSimulationWindowStringId).Control;
        }

        /// Clicks a button of the simulation window's tool bar.
        static void Press(UCProcessBar bar, string id)
        {
            var strip = bar.Controls.OfType<ToolBarControl>().Single();
            strip.CommandBar.Controls.OfType<CommandBarButton>().Single(b => b.Id == id).Execute();
        }

        static void WaitIdle(Simulation sim)
        {
            var watch = Stopwatch.StartNew();
            while (sim.State == SimulationState.Running && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
            Assert.NotEqual(SimulationState.Running, sim.State);
        }

        static Color TargetBarColour(UCProcessBar bar, EditPoint point)
        {
            var targetBar = (UCTargetBar)bar.Controls.Find("_targetBar", true).Single();
            var line = (PictureBox)targetBar.Controls.Find("_targetLine", true).Single();
            float step = (float)line.Width / (bar.Simulate.Data.ShowPoints.Count - 1);
            int x = Math.Max(0, Math.Min(line.Width - 1, (int)(point.totalIndex * step)));
            return ((Bitmap)line.Image).GetPixel(x, line.Height / 2);
        }

        [Fact]
        public void ConvertedProgramSimulatesToItsEndWithTheRobotOnTheLastTargetsJoints()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                ProgramGroup program = s.RobotGroup.Programlist.Single();
                Mechanism robot = s.Station.ActiveTask.Mechanism;

                AddInSession.Click(MainClass.BTN_SIMULATE_ID);

                UCProcessBar bar = Bar();
                Assert.Same(program.Sim.ProcessBar, bar);
                Assert.Same(program, s.RobotGroup.SimulationProgram);
                Assert.True(CommandBarButton.FromID(MainClass.POP_TARGETOPTIMIZE_ID).IsEnabled);
                Simulation sim = bar.Simulate;
                Assert.Equal(program.GetRobotTargets().Count, sim.Data.ShowPoints.Count);
                Press(bar, "Start");
                WaitIdle(sim);

                RobotTarget last = program.GetRobotTargets().Last();
                double[] joints = robot.GetJointValues();
                for (int i = 0; i < 6; i++)
                    Assert.Equal(last.Joints[i], joints[i], 4);
                Assert.All(sim.Data.ShowPoints, p => Assert.True(p.IsReady && p.mError == ErrorType.None, p.Name + " " + p.mError));
                Assert.All(sim.Data.ShowPoints, p => Assert.Equal(Color.Green.ToArgb(), TargetBarColour(bar, p).ToArgb()));
            }
        }
    

        static Part Sphere(Station station, string name, Vector3 centre, double radius)
        {
            var part = new Part { Name = name };
            part.Bodies.Add(Body.CreateSolidSphere(centre, radius));
            station.GraphicComponents.Add(part);
            return part;
        }

        [Fact]
        public void CollisionSetFromItsFormStopsTheRunAtAnObstacleAndItsToleranceRecalculatesTheSimulationJoints()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                ProgramGroup program = s.RobotGroup.Programlist.Single();
                Mechanism robot = s.Station.ActiveTask.Mechanism;
                // A ball on the flange; the obstacle where the flange passes halfway along X100.
                Part spindle = Sphere(s.Station, "Spindle", Vector3.ZeroVector, 0.02);
                robot.GetFlanges()[0].Attach(spindle, true);
                Vector3 middle = new Vector3(1.05, 0, 0.65);
                Sphere(s.Station, "Obstacle", middle, 0.02);
                double tolerance = UICAMConverterSettings.Instance.Options.SimTolerance;

                AddInSession.WithForm<FrmEditCS>(f =>
                {
                    var lists = f.Controls.OfType<CheckedListBox>().ToList();
                    lists[0].SetItemChecked(lists[0].Items.IndexOf("Spindle"), true);
                    lists[1].SetItemChecked(lists[1].Items.IndexOf("Obstacle"), true);
                    f.Tolerance = 5;
                    ((Button)f.AcceptButton).PerformClick();
                }, () => AddInSession.Click(MainClass.BTN_EDITCOLLISIONSET_ID));

                CollisionSet set = SimulationGlobal.GetStationCollisionSet();
                Assert.Equal(new[] { "Spindle" }, set.ObjectsA.Cast<GraphicComponent>().Select(c => c.Name));
                Assert.Equal(new[] { "Obstacle" }, set.ObjectsB.Cast<GraphicComponent>().Select(c => c.Name));
                Assert.Equal(5, UICAMConverterSettings.Instance.Options.SimTolerance);
                Assert.Equal(5, ConvertCalculator.SimTolerance);
                // The simulation joints put the TCP 5 mm off the target along the tool axis.
                RsToolData tool = program.GetRsToolData();
                foreach (RobotTarget t in program.GetRobotTargets())
                {
                    robot.SetJointValues(t.SimJoints.Select(j => (double)j).ToArray(), false);
                    Vector3 off = tool.Frame.GlobalMatrix.Translation - t.MatInRobotFrame.Translation / 1000;
                    Assert.True(Math.Abs(Math.Abs(off.z) - 0.005) < 1e-5 && Math.Abs(off.x) + Math.Abs(off.y) < 1e-5, off.ToString());
                }
                UICAMConverterSettings.Instance.Options.SimTolerance = ConvertCalculator.SimTolerance = tolerance;

                AddInSession.Click(MainClass.BTN_SIMULATE_ID);
                UCProcessBar bar = Bar();
                Press(bar, "Stop when collision");
                Press(bar, "Start");
                WaitIdle(bar.Simulate);

                SimOperationData data = bar.Simulate.Data;
                Assert.InRange(data.CurrentIndex, 1, data.InPoints.Count - 2);
                EditPoint reached = data.InPoints[data.CurrentIndex - 1].EditPoint;
                Assert.Equal(ErrorType.InterCollision, reached.mError & ErrorType.InterCollision);
                Assert.True(robot.GetFlanges()[0].GlobalMatrix.Translation.Distance(middle) < 0.04);
                Assert.False(data.ShowPoints.Last().IsReady);
            }
        }

        [Fact]
        public void VirtualControllerModeLoadsTheGeneratedModule()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                AddInSession.Click(MainClass.BTN_SIMULATE_ID);
                UCProcessBar bar = Bar();
                string module = Path.Combine(Path.GetTempPath(), "RAPID", SimulationGlobal.VCModulename + ".mod");
                Assert.True(File.Exists(module), module);
                Assert.Contains("PROC " + SimulationGlobal.VCEntryPoint, File.ReadAllText(module));

                var strip = bar.Controls.OfType<ToolBarControl>().Single();
                strip.CommandBar.Controls.OfType<CommandBarComboBox>().First().SelectedIndex = 1;
                Assert.False(bar.Simulate.IsQuickSimulatorOn);
                Press(bar, "Start");

                var task = SimulationGlobal.TASK;
                Assert.Contains(task.GetModules(), m => m.Name == SimulationGlobal.VCModulename && m.GetRoutines().Any(r => r.Name == SimulationGlobal.VCEntryPoint));
                Assert.Equal(SimulationGlobal.VCEntryPoint, s.Station.ActiveTask.EntryPoint);
                Press(bar, "Stop");
                Assert.Equal(SimulationState.Idle, bar.Simulate.State);
            }
        }
    

        /// Turns the target about its tool axis by degrees and solves it again from prev: beyond a
        /// quarter turn joint 6 changes too much from prev's.
        static MotionErrorType Turn(Operation op, RobotTarget target, RobotTarget prev, double degrees)
        {
            TargetOptimizer.RotateMatrixLocal(ref target.MatInWobj0, Axis.Z, degrees * Math.PI / 180);
            var tc = new TargetConfiguration();
            tc.PrepareCalculation(op.GetConvertSettings());
            return target.ErrorType = tc.CalculateSolution(target, prev);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void TargetOptimizerTurnsATargetInErrorAboutTheToolAxisAndConfirmWritesItIntoThePathAndTheSimulation()
        {
            using (var s = new AddInSession())
            {
                ImportAndConvert(s);
                ProgramGroup program = s.RobotGroup.Programlist.Single();
                Operation op = program.Operationlist.Single();
                List<RobotTarget> targets = program.GetRobotTargets();
                double before = targets[2].Joints[5];
                Assert.Equal(MotionErrorType.LargeJointChange, Turn(op, targets[2], targets[1], 30));
                Assert.False(CommandBarButton.FromID(MainClass.POP_TARGETOPTIMIZE_ID).IsEnabled);
                AddInSession.Click(MainClass.BTN_SIMULATE_ID);
                Assert.True(CommandBarButton.FromID(MainClass.POP_TARGETOPTIMIZE_ID).IsEnabled);
                MainClass.Browser.SelectNode(MainClass.Browser.GetFirstProgramGroup());

                AddInSession.Click(MainClass.POP_TARGETOPTIMIZE_ID);
                var ui = (UCTargetOptimize)ToolWindowManager.SearchToolWindow(MainClass.POP_TARGETOPTIMIZE_ID).Control;
                Find<NumericUpDown>(ui, "_zStepNum").Value = 10;
                Find<NumericUpDown>(ui, "_zMinNum").Value = -90;
                Find<NumericUpDown>(ui, "_zMaxNum").Value = 90;
                Find<Button>(ui, "_previewButton").PerformClick();
                DataGridView grid = Find<DataGridView>(ui, "_dataGrid");
                // Before and after: one error, none.
                Assert.Equal(new[] { "1>0" }, grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells[2].Value != "0" || (string)r.Cells[3].Value != "0")
                    .Select(r => r.Cells[2].Value + ">" + r.Cells[3].Value));
                Assert.Equal(MotionErrorType.LargeJointChange, targets[2].ErrorType);

                AddInSession.WithForm<Form>(f => f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                    () => Find<Button>(ui, "_confirmButton").PerformClick(), "MessageBox");

                Assert.Equal(MotionErrorType.None, targets[2].ErrorType);
                // Turned back by 30 degrees, the first turn that clears it.
                Assert.Equal(before, targets[2].Joints[5], 3);
                EditPoint point = program.Sim.Simulate.Data.ShowPoints[2];
                Assert.Equal(ErrorType.None, point.mError & ~ErrorType.Allok);
                Assert.Equal(targets[2].DoubleJoints(), point.OpPoint.Joints);
                Assert.True(point.MatInWobj0.AlmostEquals(TargetMetres(targets[2]), 1e-9));
            }
        }

        [Fact]
        public void TargetOptimizerOnAProgramWithoutTargetsCountsNothingAndLeavesConfirmOff()
        {
            using (var s = new AddInSession())
            {
                // Imported, not converted: the program has no robot targets yet.
                Assert.Equal(string.Empty, ImportConvertTests.ImportGCode(s, GCode, new[] { new double[] { 1000, 0, 400 } }));
                Assert.Empty(s.RobotGroup.Programlist.Single().GetRobotTargets());
                UIItems.SetEnableByID(MainClass.THIS_ADDIN_ID, MainClass.POP_TARGETOPTIMIZE_ID, true);
                MainClass.Browser.SelectNode(MainClass.Browser.GetFirstProgramGroup());

                AddInSession.Click(MainClass.POP_TARGETOPTIMIZE_ID);
                var ui = (UCTargetOptimize)ToolWindowManager.SearchToolWindow(MainClass.POP_TARGETOPTIMIZE_ID).Control;
                Find<Button>(ui, "_previewButton").PerformClick();
                DataGridView grid = Find<DataGridView>(ui, "_dataGrid");
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("0", r.Cells[2].Value));
                Assert.False(Find<Button>(ui, "_confirmButton").Enabled);
            }
        }

        static DRAVEVIO.Robotics.Math.Matrix4 TargetMetres(RobotTarget t)
        {
            var m = t.MatInRobotFrame;
            TargetInfoHelper.MatMM2M(ref m);
            return m;
        }

        /// Straight to CAMConvert's optimizer: a target in error between two good ones.
        static TargetOptimizer Optimizer(AddInSession s, double min, double max, out List<RobotTarget> targets, out Operation op)
        {
            ImportAndConvert(s);
            ProgramGroup program = s.RobotGroup.Programlist.Single();
            op = program.Operationlist.Single();
            targets = program.GetRobotTargets();
            foreach (RobotTarget t in targets)
                t.OperationIndex = 0;
            return new TargetOptimizer(program) { ZStep = 10, ZAxisMinAngle = min, ZAxisMaxAngle = max };
        }

        [Fact]
        public void OptimizerKeepsTheTurnWithinTheAngleRange()
        {
            using (var s = new AddInSession())
            {
                List<RobotTarget> targets;
                Operation op;
                TargetOptimizer optimizer = Optimizer(s, 0, 90, out targets, out op);
                // 100 degrees off: 10 back would clear it, but the range allows forward turns only.
                Assert.Equal(MotionErrorType.LargeJointChange, Turn(op, targets[3], targets[2], 100));
                optimizer.Optimize(new List<RobotTarget> { targets[3] }, targets[2], null);
                Assert.NotEqual(MotionErrorType.None, optimizer.clonedTargets[0].ErrorType);
            }
        }
    

        [Fact]
        public void OptimizerSolvesEachTargetFromTheOneBeforeAsOptimized()
        {
            using (var s = new AddInSession())
            {
                List<RobotTarget> targets;
                Operation op;
                TargetOptimizer optimizer = Optimizer(s, -60, 60, out targets, out op);
                // Joint 6 of the two turned 30 and 80 degrees off the one before: the first needs
                // its turn back, then the second is within reach of it, but not of the target
                // before both.
                Turn(op, targets[2], targets[1], 30);
                Turn(op, targets[3], targets[2], 80);
                Assert.Equal(MotionErrorType.LargeJointChange, Turn(op, targets[2], targets[1], 0));
                optimizer.Optimize(new List<RobotTarget> { targets[2], targets[3] }, targets[1], null);
                Assert.All(optimizer.clonedTargets, t => Assert.Equal(MotionErrorType.None, t.ErrorType));
            }
        }
    }
}
