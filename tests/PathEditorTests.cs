using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;

namespace CAMConverter.Tests
{
    [Collection("station")]
    public class PathEditorTests
    {

        // A CL file of one tool path in wobjFixture: eight points on a line about 1 m in front of the
        // robot, 0.6 m up, the tool pointing down.
        static readonly string[] Apt =
        {
            "TOOL PATH/OP1,TOOL,MILL", "LOADTL/1", "FEDRAT/MMPM,1200",
            "GOTO/-240.0,350.0,0.0,0.0,0.0,1.0", "GOTO/-230.0,340.0,0.0,0.0,0.0,1.0",
            "GOTO/-220.0,330.0,0.0,0.0,0.0,1.0", "GOTO/-210.0,320.0,0.0,0.0,0.0,1.0",
            "GOTO/-200.0,310.0,0.0,0.0,0.0,1.0", "GOTO/-190.0,300.0,0.0,0.0,0.0,1.0",
            "GOTO/-180.0,290.0,0.0,0.0,0.0,1.0", "GOTO/-170.0,280.0,0.0,0.0,0.0,1.0", "END",
        };

        // Imports the CL file as the import dialog does (APTParser, tool data by cutter tag,
        // RobotGroup.AddList), maps its cutter to tMill in the tool setup (a cutter left on the base
        // tooling is refused by the convert check) and converts it through the conversion dialog (BtnConvert).
        static Operation ImportAndConvert(AddInSession s, string[] apt = null)
        {
            string file = Path.Combine(Path.GetTempPath(), "pe16_" + Guid.NewGuid().ToString("N") + ".apt");
            File.WriteAllLines(file, apt ?? Apt);
            var data = new RobotGroupData();
            Assert.True(new APTParser().ParseSingleFile(file, data));
            foreach (ProgramGroupData pg in data.PathCollectionList)
                pg.ToolData = CAMConvertMainDatas.Instance.ToolSetup.GetToolData(pg.CutterTag);
            s.RobotGroup.AddList(data);
            s.RobotGroup.EnsureEmptyConvertSettings();
            MainClass.Browser.UpdateTree();
            ImportConvertTests.MapTools("tMill");

            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                Form form = Application.OpenForms.OfType<FrmConvertOptimize>().FirstOrDefault();
                if (form == null)
                    return;
                timer.Stop();
                ((Button)form.Controls.Find("btnConvert", true)[0]).PerformClick();
                form.Close();
            };
            timer.Start();
            AddInSession.Click(MainClass.BTN_CONVERT_ID);
            timer.Stop();
            return s.RobotGroup.Programlist.Single().Operationlist.Single();
        }

        // The work object of the program: wobjFixture, turned 90 degrees about z, so a move along its
        // x axis is a move along the world's y axis.
        static RsWorkObject UseFixture(AddInSession s)
        {
            RsWorkObject fixture = PathEdit.GetWobjByName(s.Station.ActiveTask, "wobjFixture");
            s.RobotGroup.Property.RobotConfig.Robotconfig.WorkObject = fixture;
            return fixture;
        }

        // Selects the operation's node in the browser and clicks Path editor as the host does.
        static UCTargetListView OpenEditor()
        {
            TreeNode node = MainClass.Browser.GetFirstProgramGroup().Nodes.OfType<TreeNodeOperationGroup>().Single();
            MainClass.Browser.SelectNode(node);
            UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID];
            AddInSession.Click(MainClass.POP_PATHEDITOR_ID);
            return (UCTargetListView)ToolWindowManager.SearchToolWindow("OperationInstructions").Control;
        }

        static void SelectRows(UCTargetListView view, params int[] rows)
        {
            view.DataGrid.ClearSelection();
            foreach (int row in rows)
                view.DataGrid.Rows[row].Selected = true;
        }

        static void ClickMenu(UCTargetListView view, string text)
        {
            view.DataGrid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        // The target's pose in the world (mm) from its joints, with the operation's tool.
        static Vector3 ReachedByJoints(Operation op, RobotTarget target)
        {
            Mechanism robot = op.GetConvertSettings()._robotConfigSettings.Robot.Task.Mechanism;
            robot.SetJointValues(target.DoubleJoints(), false);
            Matrix4 tcp = op.GetConvertSettings().ToolData.Frame.GlobalMatrix;
            return tcp.Translation * 1000;
        }

        [Fact]
        public void EditorMovesATargetInTheWorkObjectThenUndoesAndRedoesIt()
        {
            using (var s = new AddInSession())
            {
                RsWorkObject fixture = UseFixture(s);
                Operation op = ImportAndConvert(s);
                Assert.Equal(NodeStatus.Right, op.Robotpath.Status);
                List<RobotInstructionNode> path = op.GetRobotPath();
                UCTargetListView view = OpenEditor();
                Assert.Equal(path.Count, view.DataGrid.Rows.Count);

                SelectRows(view, 2, 3, 4);
                Assert.Equal(new[] { path[2].Target1, path[3].Target1, path[4].Target1 }, CCSelection.SelectedTargets);
                var station = (RsTarget)DRAVEVIO.Robotics.RobotStudio.Selection.SelectedObjects.SingleSelectedObject;
                Assert.True(station.Transform.GlobalMatrix.Translation.Distance(ReachedByJoints(op, path[2].Target1) / 1000) < 1e-6);

                // Set Position on one target: 10 mm along x of the work object (the target's parent).
                RobotTarget target = path[3].Target1;
                Matrix4 before = target.MatInActiveWobj;
                Vector3 worldBefore = target.MatInWobj0.Translation;
                SelectRows(view, 3);
                ClickMenu(view, "Set Position");
                Control tool = UIEnvironment.Windows.OfType<ToolWindow>().Single(w => w.HelpId == "ToolSetPosition").Control;
                var reference = tool.Controls.OfType<ReferenceComboBox>().Single();
                reference.SelectedItem = reference.Items.OfType<ParentRefCoordSys>().Single();
                var position = tool.Controls.OfType<PositionControl>().Single();
                Assert.True(position.Value.Distance(before.Translation / 1000) < 1e-9);
                position.Value = position.Value + new Vector3(0.01, 0, 0);
                tool.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();

                Vector3 moved = before.Translation + new Vector3(10, 0, 0);
                Assert.True(target.MatInActiveWobj.Translation.Distance(moved) < 1e-6);
                Assert.True(target.MatInWobj0.Translation.Distance(worldBefore + new Vector3(0, 10, 0)) < 1e-6);
                Assert.True(ReachedByJoints(op, target).Distance(worldBefore + new Vector3(0, 10, 0)) < 1e-3);
                Assert.Equal(moved.x.ToString("0.###", CultureInfo.InvariantCulture), view.DataGrid.Rows[3].Cells[4].Value);

                Assert.True(Project.UndoContext.Undo());
                Assert.True(target.MatInActiveWobj.AlmostEquals(before, 1e-6));
                Assert.True(ReachedByJoints(op, target).Distance(worldBefore) < 1e-3);
                Assert.Equal(before.Translation.x.ToString("0.###", CultureInfo.InvariantCulture), view.DataGrid.Rows[3].Cells[4].Value);

                Assert.True(Project.UndoContext.Redo());
                Assert.True(target.MatInActiveWobj.Translation.Distance(moved) < 1e-6);
                Assert.True(ReachedByJoints(op, target).Distance(worldBefore + new Vector3(0, 10, 0)) < 1e-3);
            }
        }

        // The player steps the robot through every instruction's target; at the end of the path it
        // winds its bar back to the start, and the robot with it (as Stop does): bar and robot agree.
        [Fact]
        public void PlayerPlaysThePathToItsEndThenWindsBackToTheStart()
        {
            using (var s = new AddInSession())
            {
                UseFixture(s);
                Operation op = ImportAndConvert(s);
                List<RobotInstructionNode> path = op.GetRobotPath();
                UCTargetListView view = OpenEditor();
                UCPathPlayer player = view.Controls.OfType<UCPathPlayer>().Single();
                Mechanism robot = s.Station.ActiveTask.Mechanism;
                var reached = new List<double[]>();
                player.ValueChanged += () => reached.Add(robot.GetJointValues());

                ((Button)player.Controls.Find("_playButton", true).Single()).PerformClick();
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while ((player.State != PathPlayerState.Idle || reached.Count == 0) && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(5);
                }

                Assert.Equal(PathPlayerState.Idle, player.State);
                Assert.Equal(path.Count + 1, reached.Count);
                for (int i = 0; i < path.Count; i++)
                    Assert.Equal(path[i].Target1.DoubleJoints(), reached[i], new JointComparer());
                Assert.Equal(path[0].Target1.DoubleJoints(), reached.Last(), new JointComparer());
                Assert.Equal(0, player.Value);
            }
        }

        class JointComparer : IEqualityComparer<double[]>
        {
            public bool Equals(double[] a, double[] b) { return a.Zip(b, (x, y) => Math.Abs(x - y)).Max() < 1e-6; }
            public int GetHashCode(double[] a) { return 0; }
        }

        // Set Tool Contact Height on three instructions: their targets go 20 mm down their tool axis
        // (z, tip to spindle; RobotGroup's IPathEdit members), the others stay; the heights are kept
        // on the instructions.
        [Fact]
        public void ToolContactHeightMovesTheTargetsAlongTheToolAxis()
        {
            using (var s = new AddInSession())
            {
                UseFixture(s);
                Operation op = ImportAndConvert(s);
                Assert.Equal("tMill", op.GetConvertSettings().ToolData.Name);
                List<RobotInstructionNode> path = op.GetRobotPath();
                Matrix4[] before = path.Select(n => n.Target1.MatInActiveWobj).ToArray();
                Vector3[] world = path.Select(n => n.Target1.MatInWobj0.Translation).ToArray();
                UCTargetListView view = OpenEditor();

                SelectRows(view, 1, 2, 3);
                ClickMenu(view, "Set Tool Contact Height");
                var panel = (UCSetToolContact)ToolWindowManager.SearchToolWindow("SetToolContact").Control;
                panel.Controls.OfType<SliderEx>().Single().Value = 20;
                panel.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();

                for (int i = 0; i < path.Count; i++)
                {
                    bool selected = i >= 1 && i <= 3;
                    Vector3 shift = before[i].GetAxisVector(Axis.Z) * (selected ? -20 : 0);
                    Assert.True(path[i].Target1.MatInActiveWobj.Translation.Distance(before[i].Translation + shift) < 1e-6);
                    Assert.True(path[i].Target1.MatInActiveWobj.GetAxisVector(Axis.Z).Distance(before[i].GetAxisVector(Axis.Z)) < 1e-9);
                    Assert.Equal(selected ? 20 : 0, path[i].ToolContactHeight);
                }
                // The tool points down: 20 mm lower in the world, and the robot's joints reach it.
                Assert.True(path[2].Target1.MatInWobj0.Translation.Distance(world[2] - new Vector3(0, 0, 20)) < 1e-6);
                Assert.True(ReachedByJoints(op, path[2].Target1).Distance(world[2] - new Vector3(0, 0, 20)) < 1e-3);
            }
        }

        // A CL file in wobjFixture heading along x; the tool's x axis points against the heading, so it
        // turns from just past -180 degrees about z (rows 0, 1) to just short of +180 (rows 2, 3). A
        // quarter circle (row 5, via and end targets) and two moves follow.
        static readonly string[] AptTurnAndCircle =
        {
            "TOOL PATH/OP1,TOOL,MILL", "LOADTL/1", "FEDRAT/MMPM,1200",
            "GOTO/-240.0,350.0,0.0,0.0,0.0,1.0", "GOTO/-230.0,351.0,0.0,0.0,0.0,1.0", "GOTO/-220.0,352.0,0.0,0.0,0.0,1.0",
            "GOTO/-210.0,351.0,0.0,0.0,0.0,1.0", "GOTO/-200.0,350.0,0.0,0.0,0.0,1.0", "CIRCLE/-200.0,340.0,0.0,0.0,0.0,1.0,10.0",
            "GOTO/-210.0,340.0,0.0,0.0,0.0,1.0", "GOTO/-220.0,340.0,0.0,0.0,0.0,1.0", "GOTO/-230.0,340.0,0.0,0.0,0.0,1.0", "END",
        };

        // Opens Smooth Tool Axis on the editor's rows and returns its panel.
        static Control OpenSmoothToolAxis(UCTargetListView view, params int[] rows)
        {
            SelectRows(view, rows);
            ClickMenu(view, "Smooth Tool Axis");
            return ToolWindowManager.SearchToolWindow(UCSmoothToolAxis.ID).Control;
        }

        // Passes the editor's calls on to the program (RobotGroup) and keeps the pose the tool part was
        // last moved to, which the program does not show.
        class ToolPartRecorder : IPathEdit
        {
            public IPathEdit Owner;
            public Matrix4 Moved;
            public void MoveToolPart(Part toolPart, Matrix4 matInWobj0) { Moved = matInWobj0; Owner.MoveToolPart(toolPart, matInWobj0); }
            public List<string> GetOperationNames() { return Owner.GetOperationNames(); }
            public void GetOperationInfo(int id, out string name, out IEnumerable<RobotInstructionNode> path, out RsTask task, out RsWorkObject wobj, out RsToolData tool, out int flag, ref bool locked) { Owner.GetOperationInfo(id, out name, out path, out task, out wobj, out tool, out flag, ref locked); }
            public void GetToolInfo(int id, out Part toolPart, out bool side, out double hLimit) { Owner.GetToolInfo(id, out toolPart, out side, out hLimit); }
            public void TargetSelectionChanged(List<RobotTarget> targets) { Owner.TargetSelectionChanged(targets); }
            public void TargetsUpdated(int id, List<RobotTarget> targets, List<Matrix4> matrices) { Owner.TargetsUpdated(id, targets, matrices); }
            public void TargetsHValuesUpdated(int id, List<RobotInstructionNode> nodes, double[] h, bool fixedAxis) { Owner.TargetsHValuesUpdated(id, nodes, h, fixedAxis); }
            public void TargetsConvertHValue(int id, List<RobotInstructionNode> nodes, double[] h, bool fixedAxis, out List<Matrix4> m) { Owner.TargetsConvertHValue(id, nodes, h, fixedAxis, out m); }
            public void TargetsRotationUpdated(int id, List<RobotInstructionNode> nodes, double[] angles) { Owner.TargetsRotationUpdated(id, nodes, angles); }
            public void TargetsConvertContactAngle(int id, List<RobotInstructionNode> nodes, double[] angles, out List<Matrix4> m) { Owner.TargetsConvertContactAngle(id, nodes, angles, out m); }
            public void TargetsAdded(int id, int index, RobotInstructionNode node) { Owner.TargetsAdded(id, index, node); }
            public void TargetsDeleted(int id, List<RobotInstructionNode> nodes) { Owner.TargetsDeleted(id, nodes); }
        }

        // Smooth Tool Axis on rows 3-7, the circular move in row 5: picking a row below the circle moves
        // the tool part to that row's target, before and after Dynamic Preview.
        [Fact]
        public void SmoothToolAxisMovesTheToolToTheTargetOfARowBelowACircle()
        {
            using (var s = new AddInSession())
            {
                UseFixture(s);
                Operation op = ImportAndConvert(s, AptTurnAndCircle);
                List<RobotInstructionNode> path = op.GetRobotPath();
                Assert.Equal(MoveType.Circular, path[5].MotionType);
                UCTargetListView view = OpenEditor();
                var recorder = new ToolPartRecorder { Owner = view.PathEdit.Delegate };
                view.PathEdit.Delegate = recorder;
                Control panel = OpenSmoothToolAxis(view, 3, 4, 5, 6, 7);
                ListView rows = panel.Controls.OfType<ListView>().Single();
                // Shown in the host, the list has a handle, which selecting its rows needs.
                panel.CreateControl();

                rows.Items[4].Selected = true;
                Assert.True(recorder.Moved.Translation.Distance(path[7].Target1.MatInWobj0.Translation / 1000) < 1e-6);
                panel.Controls.OfType<Button>().Single(b => b.Text == "Dynamic preview").PerformClick();
                rows.Items[4].Selected = false;
                rows.Items[3].Selected = true;
                Assert.True(recorder.Moved.Translation.Distance(path[6].Target1.MatInWobj0.Translation / 1000) < 1e-6);
            }
        }

        // Set Tool Contact Height and Set Rotation Around Tool Contact on rows 4-6, the circular move
        // in row 5: picking the point of row 6, then moving the slider, moves the tool part to row 6's
        // target, not to the circle's end.
        [Fact]
        public void ToolContactToolsMoveTheToolToTheTargetOfAPointBelowACircle()
        {
            using (var s = new AddInSession())
            {
                UseFixture(s);
                Operation op = ImportAndConvert(s, AptTurnAndCircle);
                Vector3 row6 = op.GetRobotPath()[6].Target1.MatInWobj0.Translation / 1000;
                UCTargetListView view = OpenEditor();
                var recorder = new ToolPartRecorder { Owner = view.PathEdit.Delegate };
                view.PathEdit.Delegate = recorder;
                foreach (var tool in new[] { Tuple.Create("Set Tool Contact Height", "SetToolContact"), Tuple.Create("Set Rotation Around Tool Contact", "RotateToolContact") })
                {
                    SelectRows(view, 4, 5, 6);
                    ClickMenu(view, tool.Item1);
                    Control panel = ToolWindowManager.SearchToolWindow(tool.Item2).Control;
                    panel.Controls.OfType<LineGraphView>().Single().SelectedIndex = 2;
                    Assert.True(recorder.Moved.Translation.Distance(row6) < 1e-6, tool.Item1);
                    panel.Controls.OfType<SliderEx>().Single().Value = 1;
                    Assert.True(recorder.Moved.Translation.Distance(row6) < 0.002, tool.Item1);
                }
            }
        }

        // Smooth Tool Axis on rows 0-3, from just past -180 degrees to just short of +180: the targets
        // between turn the short way, across 180 degrees, not round through 0. Then on rows 3-5, which
        // end on the circular move: its end target keeps its own orientation.
        [Fact]
        public void SmoothToolAxisTurnsTheShortWayAcross180DegreesAndKeepsTheEnds()
        {
            using (var s = new AddInSession())
            {
                UseFixture(s);
                Operation op = ImportAndConvert(s, AptTurnAndCircle);
                List<RobotInstructionNode> path = op.GetRobotPath();
                Assert.True(path[0].Target1.MatInActiveWobj.EulerZYX.z < -3 && path[3].Target1.MatInActiveWobj.EulerZYX.z > 3);
                UCTargetListView view = OpenEditor();
                Control panel = OpenSmoothToolAxis(view, 0, 1, 2, 3);
                panel.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();

                for (int i = 0; i < 4; i++)
                    Assert.True(Math.Cos(path[i].Target1.MatInActiveWobj.EulerZYX.z) < -0.99);

                Matrix4 end = path[5].Target2.MatInActiveWobj;
                panel = OpenSmoothToolAxis(view, 3, 4, 5);
                panel.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                Assert.True(path[5].Target2.MatInActiveWobj.GetAxisVector(Axis.X).Distance(end.GetAxisVector(Axis.X)) < 1e-6);
            }
        }
    }
}
