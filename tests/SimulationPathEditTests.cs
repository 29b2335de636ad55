/*
 * Tests, on an opened test station, several pieces of the robot process code: the quick
 * simulator's run of a two-move path and its stop at a collision, the interpolator's line and arc
 * points, the same-line filter, the robot workspace envelope part, and path editing with undo.
 * ConvertedPath builds a simulator whose targets carry joints solved in one configuration. Run
 * then drives that simulator by pumping the Windows Forms message loop until its stop callback
 * fires, recording each reached target and flange position for the assertions. The nested
 * Operation class owns the edited nodes: it gives its node list to PathEdit, writes back the
 * matrices PathEdit reports, and counts those calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;
using MotionType = DRAVEVIO.Robotics.RobotStudio.Stations.MotionType;

namespace CAMConverter.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, so tests that share the station and
    /// the RobotWorkspace.Instance singleton never run in parallel.
    /// </summary>
    [Collection("station")]
    public class SimulationPathEditTests
    {
        /// <summary>
        /// The two joint sets differ only in the sign of the first joint, so both poses share the
        /// remaining joints.
        /// </summary>
        static readonly double[] JointsA = { -0.2, 0.2, 0.1, 0, 0.8, 0 };
        static readonly double[] JointsB = { 0.2, 0.2, 0.1, 0, 0.8, 0 };

        // A converted path as CAMConvert's SimulationClient builds it: MoveJ to A, MoveL to B (metres, wobj0),
        // joints solved by the add-in's Kin; the simulator set up as ShowSimulation sets it up.
        static QuickSimulator ConvertedPath(Station station, out Matrix4 a, out Matrix4 b)
        {
            Mechanism robot = station.ActiveTask.Mechanism;
            // The Kin object is set up in a fixed order (DH model, tool, work object, then
            // PrepareIKCalculation) before Point asks it for inverse solutions.
            Kin kin = new Kin();
            kin.DefineRobotDH(robot);
            kin.SetTool(station.ActiveTask.ActiveTool, robot);
            kin.SetWorkObject(station.ActiveTask.ActiveWorkObject, robot);
            kin.PrepareIKCalculation();
            ForwardKinematicsResult fk;
            a = robot.CalculateForwardKinematics(JointsA, out fk);
            b = robot.CalculateForwardKinematics(JointsB, out fk);
            int[] config;
            // The configuration read from JointsA is used to solve both targets and is also handed
            // to the simulator through Setconfig.
            kin.GetConfigFromJointValue(JointsA, out config);

            var path = new SimPathProcedure("Path_10");
            var moveJ = new SimMoveInstruction(MotionType.Joint) { Target1 = Point(kin, config, a, 0, "Target_1") };
            var moveL = new SimMoveInstruction(MotionType.Linear) { Target1 = Point(kin, config, b, 1, "Target_2") };
            // Instruction order matters: the MoveJ to A comes first at index 0, and the MoveL to B
            // follows at index 1.
            path.Instructions.AddRange(new[] { moveJ, moveL });

            var sim = new QuickSimulator { kin = kin, RunSpeed = 4 };
            sim.SetMechanism(robot, new RsMechanicalUnit[0]);
            sim.Setpath(new List<SimPathProcedure> { path });
            sim.Setconfig(config);
            // Zeroing the joints means the run starts away from pose A, so the MoveJ has a real
            // move to make before the linear stroke.
            robot.SetJointValues(new double[6], false);
            return sim;
        }

        /// <summary>
        /// Builds a target whose inverse solution must exist in the given configuration; the
        /// assertion fails the test otherwise.
        /// </summary>
        static EditPoint Point(Kin kin, int[] config, Matrix4 mat, int index, string name)
        {
            double[] sols, joints = null;
            string info;
            Assert.Equal(MotionErrorType.None, kin.GetIKSolutionInConfig(mat, config, out sols, out info));
            // When several solutions are found, the one closest to JointsA is kept, so both
            // targets stay on the same branch as the start pose.
            kin.GetJointsClose2Prev(sols, JointsA, ref joints, ref info);
            // Mat and MatInWobj0 get the same matrix because these poses are expressed in wobj0;
            // the external axis values and flags are six zeros and six false entries.
            return new EditPoint(index, true, name) { Mat = mat, MatInWobj0 = mat, Joints = joints, ExAngles = new double[6], ExFlags = new bool[6] };
        }

        // Runs the simulator's timer until OnStop; the targets reached go to reached, the flange positions to flange.
        static void Run(QuickSimulator sim, Mechanism robot, List<EditPoint> reached, List<Vector3> flange)
        {
            bool stopped = false;
            // Each update records the target just reached and the flange's global position at that
            // moment, so the two lists stay index-aligned.
            sim.OnUpdate = (from, to) => { reached.Add(to); flange.Add(robot.GetFlanges()[0].GlobalMatrix.Translation); };
            sim.OnStop = () => stopped = true;
            // Start must report success, or nothing will ever call OnStop.
            Assert.True(sim.Start());
            var watch = Stopwatch.StartNew();
            // DoEvents lets pending window messages, and with them the simulator's timer
            // callbacks, run on this thread, and Sleep(1) keeps the loop from spinning. After 30
            // seconds the loop gives up and the next assertion fails the test instead of hanging
            // it.
            while (!stopped && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(stopped);
        }

        /// <summary>
        /// Clamps the projection parameter t to [0, 1] so points beyond either end are measured to
        /// that end. Example: a=(0,0,0), b=(2,0,0), p=(3,1,0) gives (p−a)·ab=6 and ab·ab=4, so
        /// t=1.5 is clamped to 1 and the distance to b is √2≈1.414.
        /// </summary>
        static double DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            double t = Math.Max(0, Math.Min(1, (p - a).Dot(ab) / ab.Dot(ab)));
            return (a + ab * t - p).Length();
        }

        [Fact]
        public void QuickSimulatorRunsTheConvertedPathToItsEndAlongTheLine()
        {
            Station station = TestStation.Open();
            Mechanism robot = station.ActiveTask.Mechanism;
            Matrix4 a, b;
            QuickSimulator sim = ConvertedPath(station, out a, out b);
            var reached = new List<EditPoint>();
            var flange = new List<Vector3>();

            Run(sim, robot, reached, flange);

            // More than ten points shows the moves were split into many interpolation steps rather
            // than run as two jumps.
            Assert.True(sim.Data.InPoints.Count > 10);
            // Every interpolation point is reported exactly once and in path order.
            Assert.Equal(sim.Data.InPoints.Select(t => t.EditPoint), reached);
            // Every recorded flange position lies within 1e-6 of the straight segment from A to B.
            Assert.All(flange, p => Assert.True(DistanceToSegment(p, a.Translation, b.Translation) < 1e-6));
            Assert.True(flange.Last().Distance(b.Translation) < 1e-6);
            // No displayed point may carry an error flag, and the simulator must be back to Idle
            // once it has stopped.
            Assert.All(sim.Data.ShowPoints, p => Assert.Equal(ErrorType.None, p.mError));
            Assert.Equal(SimulationState.Idle, sim.State);
        }

        [Fact]
        public void QuickSimulatorStopsAtACollisionOfTheStationsCollisionSet()
        {
            Station station = TestStation.Open();
            Mechanism robot = station.ActiveTask.Mechanism;
            Matrix4 a, b;
            QuickSimulator sim = ConvertedPath(station, out a, out b);
            // A sphere of radius 0.02 is attached to the flange so it moves with the robot.
            var spindle = new Part { Name = "Spindle" };
            spindle.Bodies.Add(Body.CreateSolidSphere(Vector3.ZeroVector, 0.02));
            station.GraphicComponents.Add(spindle);
            robot.GetFlanges()[0].Attach(spindle, true);
            Vector3 middle = (a.Translation + b.Translation) * 0.5;
            var obstacle = new Part { Name = "Obstacle" };
            // The obstacle, of radius 0.03, sits on the midpoint of the A–B stroke, so the moving
            // sphere must hit it partway along the line.
            obstacle.Bodies.Add(Body.CreateSolidSphere(middle, 0.03));
            station.GraphicComponents.Add(obstacle);
            // The pair goes into the station's collision set, spindle on side A and obstacle on
            // side B; with CollisionStop set, the run is expected to end at the first hit.
            CollisionSet set = SimulationGlobal.GetStationCollisionSet();
            set.ObjectsA.Add(spindle);
            set.ObjectsB.Add(obstacle);
            sim.CollisionStop = true;
            var reached = new List<EditPoint>();
            var flange = new List<Vector3>();

            Run(sim, robot, reached, flange);

            // The run must stop after at least two points and at least two points short of the
            // end, which places the stop in the middle of the path.
            Assert.InRange(reached.Count, 2, sim.Data.InPoints.Count - 2);
            // The spheres touch when their centres are 0.05 apart, the sum of the radii; the extra
            // 0.02 allows for the step on which the hit is detected.
            Assert.True(flange.Last().Distance(middle) < 0.05 + 0.02);
            // The last reported target carries the InterCollision bit, possibly alongside other
            // bits.
            Assert.True((reached.Last().mError & ErrorType.InterCollision) == ErrorType.InterCollision);
        }

        [Fact]
        public void InterpolatedPointsLieOnTheLineOrArcBetweenTheirTargets()
        {
            var from = new Matrix4(new Vector3(0.5, 0.1, 0.3), new Vector3(0, Math.PI, 0));
            var to = new Matrix4(new Vector3(0.6, -0.05, 0.4), new Vector3(0.3, Math.PI, 0.1));
            // The segment from the start to the end point is (0.1, −0.15, 0.1), about 0.206 long,
            // so steps of at most 0.02 need at least eleven points, well above the five checked.
            var line = new Interpolater(from, to, 0.02, 0.02);
            Assert.True(line.Count > 5);
            Assert.True(line[0].AlmostEquals(from, 1e-9) && line.Last().AlmostEquals(to, 1e-9));
            for (int i = 0; i < line.Count; i++)
            {
                Assert.True(DistanceToSegment(line[i].Translation, from.Translation, to.Translation) < 1e-9);
                if (i > 0)
                    Assert.InRange(line[i].Translation.Distance(line[i - 1].Translation), 1e-6, 0.02 + 1e-9);
            }

            // An arc of radius 0.1 in a tilted plane, from 0 through 60 to 150 degrees.
            var center = new Vector3(0.8, 0.0, 0.5);
            // e1 and e2 are orthonormal, so the points lie on a circle of radius 0.1 in the plane
            // they span, with normal e1×e2.
            Vector3 e1 = new Vector3(1, 0, 1) * (1 / Math.Sqrt(2)), e2 = new Vector3(0, 1, 0);
            Func<double, Matrix4> on = deg => new Matrix4(center + (e1 * Math.Cos(deg * Math.PI / 180) + e2 * Math.Sin(deg * Math.PI / 180)) * 0.1, new Vector3(0, Math.PI, 0));
            var arc = new Interpolater(on(0), on(60), on(150), 0.01, 0.02);
            Vector3 normal = e1.Cross(e2);
            double last = -1;
            foreach (Matrix4 m in arc)
            {
                Vector3 d = m.Translation - center;
                Assert.Equal(0.1, d.Length(), 9);
                Assert.Equal(0, d.Dot(normal), 9);
                // Atan2 returns angles in (−180, 180], so angles from 0 to 150 never wrap and must
                // rise monotonically to 150.
                double angle = Math.Atan2(d.Dot(e2), d.Dot(e1)) * 180 / Math.PI;
                Assert.InRange(angle, last, 150 + 1e-6);
                last = angle;
            }
            Assert.Equal(150, last, 6);

            // The swept angle of an arc in the XY plane: 0 -> 135 -> 270 degrees.
            Func<double, Matrix4> xy = deg => new Matrix4(new Vector3(Math.Cos(deg * Math.PI / 180), Math.Sin(deg * Math.PI / 180), 0.2));
            Vector3 c;
            double radius, rad;
            // The points at 0, 135 and 270 degrees lie on the unit circle; going through 135
            // forces the long way round, so the swept angle is 270 degrees (1.5π) rather than the
            // 90 degrees of the short arc.
            Interpolater.GetArcInfo(xy(0), xy(135), xy(270), out c, out radius, out rad);
            Assert.Equal(1, radius, 9);
            Assert.Equal(1.5 * Math.PI, rad, 9);
        }

        [Fact]
        public void ReinterpolationOnTheSameLineKeepsAStrokeThatGoesOutAndBackToItsStart()
        {
            // MoveL out to X100 and back to X0, as the Reinterpolation window filters a path.
            var path = new List<RobotInstructionNode>();
            // All three points are collinear, but the direction reverses at X100, so the middle
            // point must not be treated as redundant.
            foreach (double x in new[] { 0.0, 100.0, 0.0 })
            {
                var mat = new Matrix4(new Vector3(x, 0, 0), new Vector3(0, Math.PI, 0));
                path.Add(new RobotInstructionNode(MoveType.Linear, new RobotTarget(mat, mat, mat, new double[6], path.Count), 100));
            }
            var removed = new List<RobotInstructionNode>();
            // The filter returns the kept nodes and adds dropped ones to removed; here nothing may
            // be dropped and the list must come back unchanged.
            List<RobotInstructionNode> kept = new DRAVEVIO.Robotics.CAMConvert.Reinterpolation(true).filterSameLine(path, ref removed);
            Assert.Equal(path, kept);
            Assert.Empty(removed);
        }

        [Fact]
        public void RobotWorkspaceBuildsTheEnvelopePartOfTheStationsRobot()
        {
            Station station = TestStation.Open();
            // The singleton keeps its state between tests, so each test sets a fresh limit before
            // Create.
            RobotWorkspace.Instance.WSLimit = new WS_Limit();
            RobotWorkspace.Instance.Create();
            RobotWorkspace.Instance.Show();

            // Single asserts that Show added exactly one envelope part with this name.
            Part part = station.GraphicComponents.OfType<Part>().Single(p => p.Name == "WorkSpace_IRB_Demo");
            Assert.True(RobotWorkspace.Instance.IsShown);
            BoundingBox box = part.GetBoundingBox(true);
            // Stretched arm (axis 2 at 0.15/0.45, upper arm 0.6, forearm to the flange 0.88 long, 0.2 up):
            // reach 0.15 + 0.6 + |(0.88, 0.2)| forwards, 0.45 + 0.6 + |(0.88, 0.2)| upwards.
            double forearm = Math.Sqrt(0.88 * 0.88 + 0.2 * 0.2);
            Assert.Equal(0.15 + 0.6 + forearm, box.max.x, 2);
            Assert.Equal(0.45 + 0.6 + forearm, box.max.z, 2);
            // An unlimited first axis sweeps all the way round, so the envelope reaches just as
            // far along −x.
            Assert.Equal(-(0.15 + 0.6 + forearm), box.min.x, 2);

            RobotWorkspace.Instance.Hide();
            // Hide must remove the part from the station again.
            Assert.DoesNotContain(part, station.GraphicComponents.OfType<Part>());
        }

        [Fact]
        public void RobotWorkspaceBuildsTheEnvelopeWithAxis1LimitedFromMinus90Degrees()
        {
            Station station = TestStation.Open();
            // The sweep runs from −90 to +90 degrees, which covers the +x direction at 0 degrees.
            RobotWorkspace.Instance.WSLimit = new WS_Limit { Axis1Limited = true, Axis1Start = -Math.PI / 2, Axis1End = Math.PI / 2 };
            RobotWorkspace.Instance.Create();
            RobotWorkspace.Instance.Show();

            Part part = station.GraphicComponents.OfType<Part>().Single(p => p.Name == "WorkSpace_IRB_Demo");
            Assert.True(RobotWorkspace.Instance.IsShown);
            // Swept from -90 to +90 degrees: forwards it reaches as far as the unlimited envelope.
            double forearm = Math.Sqrt(0.88 * 0.88 + 0.2 * 0.2);
            Assert.Equal(0.15 + 0.6 + forearm, part.GetBoundingBox(true).max.x, 2);

            RobotWorkspace.Instance.Hide();
        }

        // The program's owner of robot paths, as CAMConvert's RobotGroup answers the editor: one operation in
        // work object wobjTable; TargetsUpdated writes the matrices as ConvertCalculator.UpdateRobotPath does.
        class Operation : IPathEdit
        {
            /// <summary>
            /// PathEdit receives this same list from GetOperationInfo, so its edits land in the
            /// nodes the tests inspect.
            /// </summary>
            public List<RobotInstructionNode> Path = new List<RobotInstructionNode>();
            public RsWorkObject Wobj;
            public int Updates;

            public List<string> GetOperationNames() { return new List<string> { "Op1" }; }

            public void GetOperationInfo(int operationId, out string name, out IEnumerable<RobotInstructionNode> robotPath, out RsTask task,
                out RsWorkObject workObj, out RsToolData toolData, out int supportFlag, ref bool locked)
            {
                name = "Op1";
                robotPath = Path;
                // The locked flag is left as the caller passed it.
                task = Station.ActiveStation.ActiveTask;
                workObj = Wobj;
                toolData = task.ActiveTool;
                supportFlag = 0;
            }

            public void GetToolInfo(int operationId, out Part toolPart, out bool sideMachining, out double hLimit)
            {
                toolPart = null;
                sideMachining = false;
                hLimit = 0;
            }

            /// <summary>
            /// Counts each call and copies matrices[i] into both Mat and MatInActiveWobj of
            /// targets[i]; the two lists are index-aligned, and matrices must hold at least
            /// targets.Count entries.
            /// </summary>
            public void TargetsUpdated(int operationId, List<RobotTarget> targets, List<Matrix4> matrices)
            {
                Updates++;
                for (int i = 0; i < targets.Count; i++)
                {
                    targets[i].Mat = matrices[i];
                    targets[i].MatInActiveWobj = matrices[i];
                }
            }

            public void TargetSelectionChanged(List<RobotTarget> targets) { }
            public void TargetsHValuesUpdated(int operationId, List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed) { }
            /// <summary>
            /// The conversion callbacks return empty lists, and the other notifications do nothing.
            /// </summary>
            public void TargetsConvertHValue(int operationId, List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed, out List<Matrix4> matrices) { matrices = new List<Matrix4>(); }
            public void TargetsRotationUpdated(int operationId, List<RobotInstructionNode> nodes, double[] angles) { }
            public void TargetsConvertContactAngle(int operationId, List<RobotInstructionNode> nodes, double[] angles, out List<Matrix4> matrices) { matrices = new List<Matrix4>(); }
            public void MoveToolPart(Part toolPart, Matrix4 matInWobj0) { }
            public void TargetsAdded(int operationId, int index, RobotInstructionNode node) { }
            public void TargetsDeleted(int operationId, List<RobotInstructionNode> nodes) { }
        }

        [Fact]
        public void PathEditAppliesAMovedTargetThroughIPathEditAndUndoesIt()
        {
            using (var session = new AddInSession())
            {
                RsTask task = session.Station.ActiveTask;
                var op = new Operation { Wobj = PathEdit.GetWobjByName(task, "wobjFixture") };
                // Converted targets: Mat is the CAM pose (wobj0), MatInActiveWobj the same pose in the work object (mm).
                Matrix4 wobjMM = op.Wobj.ObjectFrame.GlobalMatrix;
                // The work object frame is converted from metres to millimetres, matching the
                // millimetre target positions built below.
                TargetInfoHelper.MatM2MM(ref wobjMM);
                for (int i = 0; i < 3; i++)
                {
                    var inWobj = new Matrix4(new Vector3(100 * i, 50, 20), new Vector3(0, Math.PI, 0));
                    var target = new RobotTarget(inWobj, wobjMM * inWobj, wobjMM * inWobj, new double[6], i);
                    op.Path.Add(new RobotInstructionNode(MoveType.Linear, target, 100) { Name = "MoveL" + i });
                }
                Matrix4 before = op.Path[1].Target1.MatInActiveWobj;
                var pathEdit = new PathEdit { Delegate = op };
                // Opening the view fills its grid with one row per node of operation 0.
                pathEdit.ShowTargetsView("Prog1", 0, true);
                var view = (UCTargetListView)ToolWindowManager.SearchToolWindow("OperationInstructions").Control;
                Assert.Equal(3, view.DataGrid.Rows.Count);

                // Selecting row 1 makes that target the one the freehand move acts on.
                view.DataGrid.Rows[1].Selected = true;
                // The graphics view's freehand drag: 10 mm along the target's own x axis.
                var freehand = (FreehandWrapper)typeof(PathEdit).GetField("_freehandWrapper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pathEdit);
                // A move of 0.01 m along x must come back as 10 mm along the selected target's own
                // X axis.
                Assert.True(freehand.Move(new Matrix4(new Vector3(0.01, 0, 0))));

                // A single move causes exactly one TargetsUpdated call.
                Assert.Equal(1, op.Updates);
                Vector3 moved = op.Path[1].Target1.MatInActiveWobj.Translation;
                Assert.True(moved.Distance(before.Translation + before.GetAxisVector(Axis.X) * 10) < 1e-6);
                // Column 4 shows the x value formatted with at most three decimals in the
                // invariant culture.
                Assert.Equal(moved.x.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture), view.DataGrid.Rows[1].Cells[4].Value);

                // Undo goes back through TargetsUpdated, so the count rises to two and the pose is
                // restored; row 1 was built with x = 100.
                Assert.True(Project.UndoContext.Undo());
                Assert.Equal(2, op.Updates);
                Assert.True(op.Path[1].Target1.MatInActiveWobj.AlmostEquals(before, 1e-6));
                Assert.Equal("100", view.DataGrid.Rows[1].Cells[4].Value);
                pathEdit.CloseTargetsView();
            }
        }

        [Fact]
        public void PathEditFreehandInTheLocalFrameMovesEachSelectedTargetAlongItsOwnAxes()
        {
            using (var session = new AddInSession())
            {
                RsTask task = session.Station.ActiveTask;
                var op = new Operation { Wobj = PathEdit.GetWobjByName(task, "wobjFixture") };
                Matrix4 wobjMM = op.Wobj.ObjectFrame.GlobalMatrix;
                TargetInfoHelper.MatM2MM(ref wobjMM);
                // The second target is turned 90 degrees about its tool axis against the first.
                for (int i = 0; i < 2; i++)
                {
                    // The rotation about z is 0 for the first target and 90 degrees for the
                    // second.
                    var inWobj = new Matrix4(new Vector3(100 * i, 50, 20), new Vector3(0, Math.PI, i * Math.PI / 2));
                    var target = new RobotTarget(inWobj, wobjMM * inWobj, wobjMM * inWobj, new double[6], i);
                    op.Path.Add(new RobotInstructionNode(MoveType.Linear, target, 100) { Name = "MoveL" + i });
                }
                Matrix4 before0 = op.Path[0].Target1.MatInActiveWobj, before1 = op.Path[1].Target1.MatInActiveWobj;
                var pathEdit = new PathEdit { Delegate = op };
                pathEdit.ShowTargetsView("Prog1", 0, true);
                var view = (UCTargetListView)ToolWindowManager.SearchToolWindow("OperationInstructions").Control;
                view.DataGrid.Rows[0].Selected = true;
                view.DataGrid.Rows[1].Selected = true;
                var freehand = (FreehandWrapper)typeof(PathEdit).GetField("_freehandWrapper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pathEdit);
                // Reference frame index 0 is the one under which, per the assertions below, each
                // selected target moves along its own axes.
                freehand.RefCoordSysIndex = 0;
                Assert.True(freehand.Move(new Matrix4(new Vector3(0.01, 0, 0))));

                Assert.True(op.Path[0].Target1.MatInActiveWobj.Translation.Distance(before0.Translation + before0.GetAxisVector(Axis.X) * 10) < 1e-6);
                // Because the second target is turned 90 degrees, the same 10 mm move goes in a
                // different direction for each target.
                Assert.True(op.Path[1].Target1.MatInActiveWobj.Translation.Distance(before1.Translation + before1.GetAxisVector(Axis.X) * 10) < 1e-6);
                pathEdit.CloseTargetsView();
            }
        }
    }
}
