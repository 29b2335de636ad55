// Stand-in for the host program's SDK: a robot, external axis or tool mechanism with joints, limits, home and kinematics.
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Mechanism : GraphicComponent, IHasGraphicComponents
    {
        private readonly JointDescription[] _joints;
        private readonly Flange[] _flanges;
        private readonly Matrix4[] _jointFramesAtZero;
        private readonly double[] _values;
        private readonly List<ToolDataInfo> _toolDataInfos = new List<ToolDataInfo>();

        // Host side (station loader). Kinematics: product of exponentials of the joints, in order,
        // applied to each flange's frame at the zero position (all in the base frame).
        public Mechanism(string name, MechanismType type, JointDescription[] joints, Matrix4[] flangesAtZero)
        {
            Name = name;
            MechanismType = type;
            _joints = joints ?? new JointDescription[0];
            _values = new double[_joints.Length];
            _jointFramesAtZero = new Matrix4[_joints.Length];
            for (int i = 0; i < _joints.Length; i++)
            {
                _jointFramesAtZero[i] = AxisFrame(_joints[i]);
            }
            flangesAtZero = flangesAtZero ?? new Matrix4[0];
            _flanges = new Flange[flangesAtZero.Length];
            for (int i = 0; i < flangesAtZero.Length; i++)
            {
                _flanges[i] = new Flange(this, i, flangesAtZero[i]);
            }
            GraphicComponents = new GraphicComponentCollection(this);
            AdditionalComponents = new GraphicComponentCollection(this);
        }

        public MechanismType MechanismType { get; private set; }

        // Links: the k-th component moves with the first k joints (component 0 is the base).
        public GraphicComponentCollection GraphicComponents { get; private set; }

        public GraphicComponentCollection AdditionalComponents { get; private set; }

        // The task of the active station whose robot this is, or null.
        public RsTask Task
        {
            get
            {
                Station station = Station.ActiveStation;
                if (station != null)
                {
                    foreach (RsIrc5Controller controller in station.Irc5Controllers)
                    {
                        foreach (RsTask task in controller.Tasks)
                        {
                            if (task.Mechanism == this)
                            {
                                return task;
                            }
                        }
                    }
                }
                return null;
            }
        }

        // Host side: the tool data a tool mechanism brings.
        public IList<ToolDataInfo> ToolDataInfos
        {
            get { return _toolDataInfos; }
        }

        public ToolDataInfo[] GetToolDataInfo()
        {
            return _toolDataInfos.ToArray();
        }

        // Current joint values: radians for rotating joints, metres for prismatic ones.
        public double[] GetJointValues()
        {
            return (double[])_values.Clone();
        }

        // Sets the joint values (extra values are ignored, missing ones kept); notifyController is
        // accepted for the host's virtual controller and changes nothing here. Returns true.
        public bool SetJointValues(double[] values, bool notifyController)
        {
            if (values == null)
            {
                return false;
            }
            for (int i = 0; i < _values.Length && i < values.Length; i++)
            {
                _values[i] = values[i];
            }
            NotifyChanged();
            return true;
        }

        // As above; with checkLimits, values outside the joint limits are refused (false, nothing set).
        public bool SetJointValues(double[] values, bool notifyController, bool checkLimits)
        {
            if (checkLimits && !WithinLimits(values))
            {
                return false;
            }
            return SetJointValues(values, notifyController);
        }

        public void GetJointLimits(out double[] lower, out double[] upper)
        {
            lower = new double[_joints.Length];
            upper = new double[_joints.Length];
            for (int i = 0; i < _joints.Length; i++)
            {
                lower[i] = _joints[i].LowerLimit;
                upper[i] = _joints[i].UpperLimit;
            }
        }

        public JointType[] GetJointTypes()
        {
            JointType[] types = new JointType[_joints.Length];
            for (int i = 0; i < _joints.Length; i++)
            {
                types[i] = _joints[i].Type;
            }
            return types;
        }

        public double[] GetHomePosition()
        {
            double[] home = new double[_joints.Length];
            for (int i = 0; i < _joints.Length; i++)
            {
                home[i] = _joints[i].Home;
            }
            return home;
        }

        public Flange[] GetFlanges()
        {
            return (Flange[])_flanges.Clone();
        }

        // Global frame of joint i (0-based) at the current joint values, moved by joints 0..i: origin on
        // the joint axis, Z along the axis, X = base Z (or base X when the axis is vertical) made normal to Z.
        public Matrix4 GetJointTransform(int i)
        {
            return Transform.GlobalMatrix * Exponentials(_values, i + 1) * _jointFramesAtZero[i];
        }

        // Pose of the first flange in the base frame for the given joint values.
        public Matrix4 CalculateForwardKinematics(double[] jointValues, out ForwardKinematicsResult result)
        {
            if (jointValues == null || jointValues.Length < _joints.Length)
            {
                result = ForwardKinematicsResult.InvalidJointCount;
                return Matrix4.Identity;
            }
            result = WithinLimits(jointValues) ? ForwardKinematicsResult.Success : ForwardKinematicsResult.OutOfLimits;
            return FlangeInBase(jointValues);
        }

        // Numeric inverse kinematics (damped least squares from the current joints, then from home).
        // target: TCP pose in the base frame; tool: TCP relative to the flange. With allowOutOfLimits
        // false a solution outside the joint limits counts as unreachable. Joints are not moved.
        public bool CalculateInverseKinematics(Matrix4 target, Matrix4 tool, bool allowOutOfLimits, out double[] jointValues)
        {
            Matrix4 flangeGoal = target * tool.Inverse();
            foreach (double[] start in new[] { GetJointValues(), GetHomePosition() })
            {
                double[] q;
                if (SolveIk(flangeGoal, start, out q) && (allowOutOfLimits || WithinLimits(q)))
                {
                    jointValues = q;
                    return true;
                }
            }
            jointValues = GetJointValues();
            return false;
        }

        // As above for a station target reached with a station tool data.
        public bool CalculateInverseKinematics(RsTarget target, RsToolData tool, bool allowOutOfLimits, out double[] jointValues)
        {
            Matrix4 baseInverse = Transform.GlobalMatrix.Inverse();
            Matrix4 targetLocal = target.RobTarget != null ? target.RobTarget.Frame.Matrix : Matrix4.Identity;
            RsWorkObject wobj = target.WorkObject;
            Matrix4 flangeInBase;
            if (tool.RobotHold)
            {
                Matrix4 tcpGlobal = (wobj != null ? wobj.ObjectFrame.GlobalMatrix : Matrix4.Identity) * targetLocal;
                flangeInBase = baseInverse * tcpGlobal * tool.Frame.Matrix.Inverse();
            }
            else
            {
                // Stationary tool: the robot holds the work object, whose target has to meet the tool's TCP.
                Matrix4 wobjOnFlange = wobj != null ? wobj.UserFrame.Matrix * wobj.ObjectFrame.Matrix : Matrix4.Identity;
                flangeInBase = baseInverse * tool.Frame.GlobalMatrix * (wobjOnFlange * targetLocal).Inverse();
            }
            return CalculateInverseKinematics(flangeInBase, Matrix4.Identity, allowOutOfLimits, out jointValues);
        }

        // Whether the TCP (tool relative to the flange) can reach target (in the base frame) within the limits.
        public bool CanReach(Matrix4 target, Matrix4 tool)
        {
            double[] q;
            return CalculateInverseKinematics(target, tool, false, out q);
        }

        // Drops the TCP trace the host draws while simulating; no trace is kept here.
        public void ClearTrace()
        {
        }

        internal Matrix4 AttachmentFrame
        {
            get { return _flanges.Length > 0 ? _flanges[0].GlobalMatrix : Transform.GlobalMatrix; }
        }

        internal Matrix4 FlangeGlobal(int index)
        {
            return Transform.GlobalMatrix * Exponentials(_values, _joints.Length) * _flanges[index].AtZero;
        }

        // Frame a link component's Transform.Matrix is relative to: the base moved by the joints before it.
        internal Matrix4 LinkFrame(GraphicComponent link)
        {
            int k = GraphicComponents.IndexOf(link);
            return Transform.GlobalMatrix * Exponentials(_values, System.Math.Max(0, System.Math.Min(k, _joints.Length)));
        }

        private Matrix4 FlangeInBase(double[] q)
        {
            Matrix4 flange = _flanges.Length > 0 ? _flanges[0].AtZero : Matrix4.Identity;
            return Exponentials(q, _joints.Length) * flange;
        }

        // exp(xi_0 q_0) * ... * exp(xi_(count-1) q_(count-1)).
        private Matrix4 Exponentials(double[] q, int count)
        {
            Matrix4 m = Matrix4.Identity;
            for (int i = 0; i < count; i++)
            {
                m = m * Exponential(_joints[i], q[i]);
            }
            return m;
        }

        private static Matrix4 Exponential(JointDescription joint, double value)
        {
            Matrix4 m = Matrix4.Identity;
            Vector3 axis = Unit(joint.AxisDirection);
            if (joint.Type == JointType.Prismatic)
            {
                m.Translation = axis * value;
            }
            else if (joint.Type == JointType.Rotating)
            {
                m.Rotate(joint.AxisPoint, axis, value);
            }
            return m;
        }

        private static Matrix4 AxisFrame(JointDescription joint)
        {
            Vector3 z = Unit(joint.AxisDirection);
            Vector3 reference = System.Math.Abs(z.z) > 0.99 ? Vector3.XVector : Vector3.ZVector;
            Vector3 x = Unit(reference - z * reference.Dot(z));
            return new Matrix4(x, z.Cross(x), z, joint.AxisPoint);
        }

        private static Vector3 Unit(Vector3 v)
        {
            double length = v.Length();
            return length > 0 ? v / length : Vector3.ZVector;
        }

        private bool WithinLimits(double[] q)
        {
            if (q == null || q.Length < _joints.Length)
            {
                return false;
            }
            for (int i = 0; i < _joints.Length; i++)
            {
                if (q[i] < _joints[i].LowerLimit - 1e-9 || q[i] > _joints[i].UpperLimit + 1e-9)
                {
                    return false;
                }
            }
            return true;
        }

        private bool SolveIk(Matrix4 goal, double[] start, out double[] q)
        {
            int n = _joints.Length;
            q = (double[])start.Clone();
            if (n == 0)
            {
                return false;
            }
            const double lambda = 0.05;
            for (int iteration = 0; iteration < 300; iteration++)
            {
                Matrix4 current = FlangeInBase(q);
                double[] error = PoseError(goal, current);
                double positionError = System.Math.Sqrt(error[0] * error[0] + error[1] * error[1] + error[2] * error[2]);
                double rotationError = System.Math.Sqrt(error[3] * error[3] + error[4] * error[4] + error[5] * error[5]);
                if (positionError < 1e-6 && rotationError < 1e-6)
                {
                    for (int i = 0; i < n; i++)
                    {
                        if (_joints[i].Type == JointType.Rotating)
                        {
                            q[i] = WrapIntoLimits(q[i], _joints[i]);
                        }
                    }
                    return true;
                }
                double[,] jacobian = Jacobian(q, current.Translation);
                // dq = J^T (J J^T + lambda^2 I)^-1 e
                double[,] a = new double[6, 6];
                for (int r = 0; r < 6; r++)
                {
                    for (int c = 0; c < 6; c++)
                    {
                        double s = r == c ? lambda * lambda : 0;
                        for (int k = 0; k < n; k++)
                        {
                            s += jacobian[r, k] * jacobian[c, k];
                        }
                        a[r, c] = s;
                    }
                }
                double[] y = Solve(a, error);
                if (y == null)
                {
                    return false;
                }
                double largest = 0;
                double[] dq = new double[n];
                for (int k = 0; k < n; k++)
                {
                    for (int r = 0; r < 6; r++)
                    {
                        dq[k] += jacobian[r, k] * y[r];
                    }
                    largest = System.Math.Max(largest, System.Math.Abs(dq[k]));
                }
                double scale = largest > 0.3 ? 0.3 / largest : 1.0;
                for (int k = 0; k < n; k++)
                {
                    q[k] += dq[k] * scale;
                }
            }
            return false;
        }

        // Moves a rotating joint value by whole turns into its limits when that is possible.
        private static double WrapIntoLimits(double value, JointDescription joint)
        {
            const double turn = 2 * System.Math.PI;
            value = System.Math.IEEERemainder(value, turn);
            while (value < joint.LowerLimit && value + turn <= joint.UpperLimit)
            {
                value += turn;
            }
            while (value > joint.UpperLimit && value - turn >= joint.LowerLimit)
            {
                value -= turn;
            }
            return value;
        }

        // Position error and rotation vector taking current to goal, both in the base frame.
        private static double[] PoseError(Matrix4 goal, Matrix4 current)
        {
            Vector3 dp = goal.Translation - current.Translation;
            Matrix4 r = goal * current.Inverse();
            double trace = r.x.x + r.y.y + r.z.z;
            double cos = System.Math.Max(-1.0, System.Math.Min(1.0, (trace - 1) / 2));
            double angle = System.Math.Acos(cos);
            Vector3 w = new Vector3(r.y.z - r.z.y, r.z.x - r.x.z, r.x.y - r.y.x);
            Vector3 rotation;
            if (angle < 1e-9)
            {
                rotation = w / 2;
            }
            else if (System.Math.PI - angle < 1e-6)
            {
                // Half turn: axis from the diagonal.
                Vector3 axis = new Vector3(System.Math.Sqrt(System.Math.Max(0, (r.x.x + 1) / 2)),
                    System.Math.Sqrt(System.Math.Max(0, (r.y.y + 1) / 2)) * (r.x.y >= 0 ? 1 : -1),
                    System.Math.Sqrt(System.Math.Max(0, (r.z.z + 1) / 2)) * (r.x.z >= 0 ? 1 : -1));
                rotation = Unit(axis) * angle;
            }
            else
            {
                rotation = w * (angle / (2 * System.Math.Sin(angle)));
            }
            return new[] { dp.x, dp.y, dp.z, rotation.x, rotation.y, rotation.z };
        }

        // Geometric Jacobian of the flange (linear velocity of its origin, angular velocity), base frame.
        private double[,] Jacobian(double[] q, Vector3 end)
        {
            int n = _joints.Length;
            double[,] j = new double[6, n];
            Matrix4 before = Matrix4.Identity;
            for (int i = 0; i < n; i++)
            {
                Vector3 axis = before.MultiplyVector(Unit(_joints[i].AxisDirection));
                if (_joints[i].Type == JointType.Prismatic)
                {
                    j[0, i] = axis.x;
                    j[1, i] = axis.y;
                    j[2, i] = axis.z;
                }
                else if (_joints[i].Type == JointType.Rotating)
                {
                    Vector3 point = before.MultiplyPoint(_joints[i].AxisPoint);
                    Vector3 v = axis.Cross(end - point);
                    j[0, i] = v.x;
                    j[1, i] = v.y;
                    j[2, i] = v.z;
                    j[3, i] = axis.x;
                    j[4, i] = axis.y;
                    j[5, i] = axis.z;
                }
                before = before * Exponential(_joints[i], q[i]);
            }
            return j;
        }

        // Gaussian elimination with partial pivoting; null when singular.
        private static double[] Solve(double[,] a, double[] b)
        {
            int n = b.Length;
            double[,] m = (double[,])a.Clone();
            double[] x = (double[])b.Clone();
            for (int c = 0; c < n; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < n; r++)
                {
                    if (System.Math.Abs(m[r, c]) > System.Math.Abs(m[pivot, c]))
                    {
                        pivot = r;
                    }
                }
                if (System.Math.Abs(m[pivot, c]) < 1e-15)
                {
                    return null;
                }
                for (int k = 0; k < n; k++)
                {
                    double t = m[c, k];
                    m[c, k] = m[pivot, k];
                    m[pivot, k] = t;
                }
                double tb = x[c];
                x[c] = x[pivot];
                x[pivot] = tb;
                for (int r = c + 1; r < n; r++)
                {
                    double f = m[r, c] / m[c, c];
                    for (int k = c; k < n; k++)
                    {
                        m[r, k] -= f * m[c, k];
                    }
                    x[r] -= f * x[c];
                }
            }
            for (int r = n - 1; r >= 0; r--)
            {
                double s = x[r];
                for (int k = r + 1; k < n; k++)
                {
                    s -= m[r, k] * x[k];
                }
                x[r] = s / m[r, r];
            }
            return x;
        }
    }
}
