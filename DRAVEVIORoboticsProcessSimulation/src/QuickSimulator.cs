using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Plays the converted path on the station's robot without the virtual controller. The paths
    /// become Data's targets, each segment interpolated; a timer moves the robot one target a tick
    /// (joints stored with the target, or solved with kin close to the previous ones), marks the
    /// target's edit point with what it met (kin errors, large joint changes, wrist flips,
    /// singularities, collisions of the station's collision set) and raises OnUpdate. The run
    /// ends with OnStop at the last target, on Stop or Pause, or at a collision when
    /// CollisionStop is set.
    /// </summary>
    public class QuickSimulator : CAMSimulator
    {
        // Milliseconds between two targets for RunSpeed 0 (slowest) to 4 (fastest).
        private static readonly int[] kStepIntervals = { 200, 100, 50, 20, 5 };
        // Joint values at or below this are unset.
        private const double kUnsetJoint = -9E8;

        private readonly SimOperationData _data = new SimOperationData();
        private readonly Timer _timer = new Timer();
        private readonly List<TemporaryGraphic> _trace = new List<TemporaryGraphic>();
        private List<SimPathProcedure> _paths = new List<SimPathProcedure>();
        private Mechanism _robot;
        private RsMechanicalUnit[] _exAxisList = new RsMechanicalUnit[0];
        private RobotCollisionDetector _detector;
        private int[] _config = new int[3];
        private double[] _prevJoints;
        private EditPoint _lastPoint;
        private EditPoint _markedPoint;
        private Vector3? _lastTcp;
        private int _runSpeed = 2;

        /// <summary>
        /// Kinematics of the robot, tool and work object the targets are given in (metres).
        /// </summary>
        public Kin kin;

        /// <summary>
        /// Draws the TCP path into the station's temporary graphics while running.
        /// </summary>
        public bool Trace { get; set; }

        public bool CollisionStop { get; set; }

        public QuickSimulator()
        {
            _timer.Interval = kStepIntervals[_runSpeed];
            _timer.Tick += (sender, e) => Step();
        }

        public SimOperationData Data
        {
            get { return _data; }
        }

        public int RunSpeed
        {
            get { return _runSpeed; }
            set
            {
                _runSpeed = System.Math.Max(0, System.Math.Min(kStepIntervals.Length - 1, value));
                _timer.Interval = kStepIntervals[_runSpeed];
            }
        }

        public void SetMechanism(Mechanism robot, RsMechanicalUnit[] exAxisList)
        {
            _robot = robot;
            _exAxisList = exAxisList ?? new RsMechanicalUnit[0];
        }

        /// <summary>
        /// Configuration {cf1, cf4, cfx} the interpolated targets are solved in.
        /// </summary>
        public void Setconfig(int[] config)
        {
            _config = config == null ? new int[3] : (int[])config.Clone();
        }

        public void Setpath(List<SimPathProcedure> paths)
        {
            _paths = paths ?? new List<SimPathProcedure>();
            UpdatePaths();
        }

        /// <summary>
        /// Rebuilds Data from the paths (after instructions were added to them) and starts over at
        /// the first target.
        /// </summary>
        public void UpdatePaths()
        {
            Halt();
            _data.Clear();
            foreach (SimPathProcedure path in _paths)
            {
                _data.AddInPoints(path);
            }
            for (int i = 0; i < _data.InPoints.Count;)
            {
                i = _data.Interpolate(i);
            }
            foreach (EditPoint point in _data.ShowPoints)
            {
                point.IsReady = false;
            }
            _data.CurrentIndex = 0;
            _prevJoints = null;
            ClearTrace();
        }

        /// <summary>
        /// Stops and drops the simulated data and the paths it came from (the list given to
        /// Setpath is emptied), so old paths cannot be replayed after a new conversion.
        /// </summary>
        public void Cleardata()
        {
            Halt();
            _data.Clear();
            _data.CurrentIndex = 0;
            _paths.Clear();
            _prevJoints = null;
            ClearTrace();
        }

        /// <summary>
        /// Puts the robot at the target without marking its point.
        /// </summary>
        public void JumpTo(SimTarget target)
        {
            if (target == null || _robot == null)
            {
                return;
            }
            double[] joints;
            Solve(target, out joints);
            if (joints != null)
            {
                Move(joints, target.ExAngles, null);
                _prevJoints = joints;
            }
            _lastPoint = target.EditPoint;
            _lastTcp = null;
        }

        /// <summary>
        /// Runs from Data.CurrentIndex, or from the first target when the last was reached.
        /// </summary>
        public override bool Start()
        {
            if (State == SimulationState.Running)
            {
                return true;
            }
            base.Start();
            if (_robot == null || _data.InPoints.Count == 0)
            {
                Stop();
                return false;
            }
            if (_data.CurrentIndex < 0 || _data.CurrentIndex >= _data.InPoints.Count - 1)
            {
                _data.CurrentIndex = 0;
                _prevJoints = null;
                ClearTrace();
            }
            _detector = new RobotCollisionDetector(_robot, _exAxisList, SimulationGlobal.GetStationCollisionSet());
            _lastPoint = null;
            _markedPoint = null;
            _lastTcp = null;
            _timer.Start();
            return true;
        }

        public override void Pause()
        {
            if (State != SimulationState.Running)
            {
                return;
            }
            _timer.Stop();
            base.Pause();
            if (OnStop != null)
            {
                OnStop();
            }
        }

        public override void Resume()
        {
            if (State != SimulationState.Paused)
            {
                Start();
                return;
            }
            base.Resume();
            _timer.Start();
        }

        public override void Stop()
        {
            Halt();
            if (OnStop != null)
            {
                OnStop();
            }
        }

        private void Halt()
        {
            _timer.Stop();
            base.Stop();
        }

        // One target a tick: move, mark, tell, then stop at the end or at a collision.
        private void Step()
        {
            int index = _data.CurrentIndex;
            if (State != SimulationState.Running || index < 0 || index >= _data.InPoints.Count)
            {
                Stop();
                return;
            }
            SimTarget target = _data.InPoints[index];
            bool collision = StepTo(target);
            EditPoint from = _lastPoint ?? target.EditPoint;
            _lastPoint = target.EditPoint;
            if (OnUpdate != null)
            {
                OnUpdate(from, target.EditPoint);
            }
            if (index + 1 < _data.InPoints.Count)
            {
                _data.CurrentIndex = index + 1;
            }
            if (index + 1 >= _data.InPoints.Count || (collision && CollisionStop))
            {
                Stop();
            }
        }

        // Moves to the target and adds what it met to its edit point; true on a collision.
        private bool StepTo(SimTarget target)
        {
            double[] joints;
            MotionErrorType error = Solve(target, out joints);
            bool collision = false;
            if (joints != null)
            {
                collision = Move(joints, target.ExAngles, _detector);
                _prevJoints = joints;
                DrawTrace();
            }
            EditPoint point = target.EditPoint;
            if (point != _markedPoint)
            {
                // The first target of a point's segment clears what an earlier run marked.
                point.mError = ErrorType.None;
                point.IsReady = true;
                _markedPoint = point;
            }
            point.mError |= SimulationGlobal.ErrorTrans(error, target.IsInterpolated);
            if (collision)
            {
                point.mError |= target.IsInterpolated ? ErrorType.InterCollision : ErrorType.Collision;
            }
            return collision;
        }

        /// <summary>
        /// Joints of the target: those it stores (a target of the path), else solved with kin in
        /// the configuration, nearest to the previous joints. Null when there are none.
        /// </summary>
        private MotionErrorType Solve(SimTarget target, out double[] joints)
        {
            joints = null;
            double[] prev = _prevJoints ?? (_robot != null ? _robot.GetJointValues() : null);
            MotionErrorType error = MotionErrorType.None;
            if (!target.IsInterpolated && IsSet(target.Joints))
            {
                joints = target.Joints;
                error = target.ErrorType;
            }
            else if (kin != null)
            {
                double[] sols;
                string info;
                error = kin.GetIKSolutionInConfig(target.CurrMatrix, _config, out sols, out info);
                if (error == MotionErrorType.None)
                {
                    error = kin.GetJointsClose2Prev(sols, prev, ref joints, ref info);
                }
            }
            else if (IsSet(target.Joints))
            {
                joints = target.Joints;
                error = target.ErrorType;
            }
            else
            {
                return MotionErrorType.KinProgram;
            }
            if (joints == null || error != MotionErrorType.None || prev == null || prev.Length < 6 || joints.Length < 6)
            {
                return error;
            }
            for (int i = 0; i < 6; i++)
            {
                if (System.Math.Abs(joints[i] - prev[i]) > Kin.LargeJointChangeLimit)
                {
                    return MotionErrorType.LargeJointChange;
                }
            }
            // Joint 5 changing sign turns the wrist over.
            if (joints[4] * prev[4] < 0)
            {
                return MotionErrorType.WristFlip;
            }
            int[] config;
            if (kin != null && kin.GetConfigFromJointValue(joints, out config) > 0)
            {
                return MotionErrorType.Singularity;
            }
            return MotionErrorType.None;
        }

        private static bool IsSet(double[] joints)
        {
            return joints != null && joints.Length >= 6 && joints[0] > kUnsetJoint;
        }

        // Sets robot and external axes (through the detector when there is one); true on a collision.
        private bool Move(double[] joints, double[] exAngles, RobotCollisionDetector detector)
        {
            if (detector == null)
            {
                detector = new RobotCollisionDetector(_robot, _exAxisList, null);
            }
            return detector.JumpWithCheck(joints, exAngles);
        }

        private void DrawTrace()
        {
            Station station = Station.ActiveStation;
            if (!Trace || station == null)
            {
                _lastTcp = null;
                return;
            }
            Vector3 tcp = TcpPosition();
            if (_lastTcp.HasValue)
            {
                _trace.Add(station.TemporaryGraphics.DrawLine(_lastTcp.Value, tcp, 2, Color.Yellow));
            }
            _lastTcp = tcp;
        }

        // The TCP of the active task's robot-held tool in the world, else the flange.
        private Vector3 TcpPosition()
        {
            Station station = Station.ActiveStation;
            RsToolData tool = station != null && station.ActiveTask != null ? station.ActiveTask.ActiveTool : null;
            if (tool != null && tool.RobotHold)
            {
                return tool.Frame.GlobalMatrix.Translation;
            }
            Flange[] flanges = _robot.GetFlanges();
            return flanges.Length > 0 ? flanges[0].GlobalMatrix.Translation : _robot.Transform.GlobalMatrix.Translation;
        }

        private void ClearTrace()
        {
            Station station = Station.ActiveStation;
            foreach (TemporaryGraphic graphic in _trace)
            {
                if (station != null)
                {
                    station.TemporaryGraphics.Remove(graphic);
                }
            }
            _trace.Clear();
            _lastTcp = null;
        }
    }
}
