using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// Inverse kinematics of a six-axis robot with a spherical wrist (axes 4, 5, 6 meet in the
    /// wrist centre), in metres and radians. DefineRobotDH samples the joint axes of the mechanism
    /// at zero joints; axis 2 and 3 must be parallel and square to axis 1, axis 4 and 6 in line at
    /// zero. Targets are tool poses in the work object set by SetWorkObject, for the tool set by
    /// SetTool.
    /// Solutions are 10 values: joints 1-6, then cf1, cf4, cf6 (quadrant of joint 1, 4, 6, e.g.
    /// 100 degrees gives 1, -10 degrees gives -1) and cfx = 4 * (wrist centre behind axis 1)
    /// + 2 * (elbow on the other side of the lower arm than at zero joints) + (joint 5 negative).
    /// A configuration int[3] is cf1, cf4, cfx: cfx picks the branch, cf1 and cf4 the preferred
    /// turn of joint 1 and 4 when their range allows more than one.
    /// </summary>
    public class Kin
    {
        /// <summary>
        /// Joint 5 closer to 0 than this (radians) is a wrist singularity.
        /// </summary>
        public static double SingularityTolerance = 0.01;

        /// <summary>
        /// A joint moving more than this (radians) from the previous target is a large joint change.
        /// </summary>
        public static double LargeJointChangeLimit = System.Math.PI / 2;

        const double kEps = 1e-6;

        // Axes at zero joints in the robot base frame: a point and the unit direction.
        Vector3[] _p = new Vector3[6];
        Vector3[] _u = new Vector3[6];
        Matrix4 _flange0 = Matrix4.Identity;
        Matrix4 _base = Matrix4.Identity;
        double[] _lower = new double[6];
        double[] _upper = new double[6];
        bool _defined;

        // Arm plane at zero joints: h0 radial, n0 along axis 2, z along axis 1.
        Vector3 _h0, _n0, _z, _wrist0;
        double _sw, _l2, _l3, _phiA, _phiB, _sign3, _sign6, _elbow0, _sr, _sv;

        Matrix4 _tool = Matrix4.Identity;
        Matrix4 _wobj = Matrix4.Identity;
        bool _robotHoldTool = true;
        bool _robotHoldWobj;
        bool _wobjSet;
        Matrix4 _pre = Matrix4.Identity;
        Matrix4 _post = Matrix4.Identity;
        bool _prepared;

        public Kin()
        {
            RobotTypes = new List<string>();
        }

        /// <summary>
        /// Names of the robots the kinematics was defined from.
        /// </summary>
        public List<string> RobotTypes { get; private set; }

        /// <summary>
        /// True when the robot holds the tool; false when it holds the work object.
        /// </summary>
        public bool RobotHoldTool
        {
            get { return _robotHoldTool; }
        }

        /// <summary>
        /// Reads the axes, the flange and the limits of the robot at zero joints; the joints are put
        /// back afterwards.
        /// </summary>
        public void DefineRobotDH(Mechanism robot)
        {
            _defined = false;
            _prepared = false;
            if (robot == null)
            {
                return;
            }
            RobotTypes = new List<string> { robot.Name };
            double[] joints = robot.GetJointValues();
            if (joints == null || joints.Length < 6)
            {
                return;
            }
            _base = robot.Transform.GlobalMatrix;
            Matrix4 baseInv = _base.Inverse();
            robot.SetJointValues(new double[joints.Length], false);
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    Matrix4 m = baseInv * robot.GetJointTransform(i);
                    _p[i] = m.Translation;
                    _u[i] = m.GetAxisVector(Axis.Z);
                    _u[i].Normalize();
                }
                ForwardKinematicsResult status;
                _flange0 = robot.CalculateForwardKinematics(new double[joints.Length], out status);
                double[] lower, upper;
                robot.GetJointLimits(out lower, out upper);
                for (int i = 0; i < 6; i++)
                {
                    _lower[i] = lower != null && lower.Length > i ? lower[i] : -System.Math.PI;
                    _upper[i] = upper != null && upper.Length > i ? upper[i] : System.Math.PI;
                }
            }
            finally
            {
                robot.SetJointValues(joints, false);
            }
            _defined = DefineArm();
        }

        /// <summary>
        /// A robot-held tool is given by its frame on the flange, a stationary tool by its frame in
        /// the world.
        /// </summary>
        public void SetTool(RsToolData tool, Mechanism robot)
        {
            _prepared = false;
            if (robot != null)
            {
                _base = robot.Transform.GlobalMatrix;
            }
            _robotHoldTool = tool == null || tool.RobotHold;
            _tool = tool == null ? Matrix4.Identity : (_robotHoldTool ? tool.Frame.Matrix : tool.Frame.GlobalMatrix);
        }

        /// <summary>
        /// A fixed work object is taken in the world, a robot-held one relative to the flange.
        /// </summary>
        public void SetWorkObject(RsWorkObject wobj, Mechanism robot)
        {
            _prepared = false;
            if (robot != null)
            {
                _base = robot.Transform.GlobalMatrix;
            }
            _robotHoldWobj = wobj != null && wobj.RobotHold;
            _wobjSet = true;
            if (wobj == null)
            {
                _wobj = Matrix4.Identity;
            }
            else
            {
                _wobj = _robotHoldWobj ? wobj.UserFrame.Matrix * wobj.ObjectFrame.Matrix : wobj.ObjectFrame.GlobalMatrix;
            }
        }

        /// <summary>
        /// Combines base, work object and tool so a target maps to the flange in one product:
        /// robot-held tool: flange = base^-1 * wobj * target * tool^-1;
        /// stationary tool: flange = base^-1 * tool * target^-1 * wobj^-1.
        /// Without SetWorkObject the targets are taken in the robot base frame.
        /// </summary>
        public void PrepareIKCalculation()
        {
            Matrix4 baseInv = _base.Inverse();
            if (_robotHoldTool)
            {
                _pre = _wobjSet ? baseInv * _wobj : Matrix4.Identity;
                _post = _tool.Inverse();
            }
            else
            {
                _pre = baseInv * _tool;
                _post = _wobj.Inverse();
            }
            _prepared = true;
        }

        /// <summary>
        /// Solutions of the target in the branch config[2] (cfx) within the joint limits, the ones
        /// in the turn of config[0] (cf1) and config[1] (cf4) first. info gets the configuration
        /// text of the first solution, empty when there is none.
        /// </summary>
        public MotionErrorType GetIKSolutionInConfig(Matrix4 target, int[] config, out double[] sols, out string info)
        {
            sols = new double[0];
            info = string.Empty;
            if (!_defined)
            {
                return MotionErrorType.KinProgram;
            }
            int cfx = config != null && config.Length > 2 ? config[2] : 0;
            double[] q;
            MotionErrorType error = SolveBranch(FlangeOf(target), (cfx & 4) != 0, (cfx & 2) != 0, (cfx & 1) != 0, out q);
            if (error != MotionErrorType.None)
            {
                return error;
            }
            List<double[]> list = Turns(q);
            if (list.Count == 0)
            {
                return MotionErrorType.OutOfJointLimits;
            }
            if (config != null && config.Length > 1)
            {
                int cf1 = config[0], cf4 = config[1];
                list.Sort((a, b) => Preference(a, cf1, cf4).CompareTo(Preference(b, cf1, cf4)));
            }
            sols = new double[list.Count * 10];
            for (int i = 0; i < list.Count; i++)
            {
                list[i].CopyTo(sols, i * 10);
            }
            info = ConfigText(list[0]);
            return MotionErrorType.None;
        }

        /// <summary>
        /// Picks from sols (blocks of 10) the solution nearest to the previous joints; joints gets
        /// its 10 values. Returns LargeJointChange when a joint moves more than LargeJointChangeLimit.
        /// </summary>
        public MotionErrorType GetJointsClose2Prev(double[] sols, double[] prevJoints, ref double[] joints, ref string curConfig)
        {
            if (sols == null || sols.Length < 10)
            {
                return MotionErrorType.InvalidJoint;
            }
            int best = 0;
            double bestDist = double.MaxValue, bestMax = 0;
            for (int s = 0; s + 10 <= sols.Length; s += 10)
            {
                double dist = 0, max = 0;
                for (int i = 0; i < 6; i++)
                {
                    double d = System.Math.Abs(sols[s + i] - (prevJoints != null && prevJoints.Length > i ? prevJoints[i] : 0));
                    dist += d;
                    max = System.Math.Max(max, d);
                }
                if (dist < bestDist - 1e-12)
                {
                    best = s;
                    bestDist = dist;
                    bestMax = max;
                }
            }
            joints = new double[10];
            System.Array.Copy(sols, best, joints, 0, 10);
            curConfig = ConfigText(joints);
            return bestMax > LargeJointChangeLimit ? MotionErrorType.LargeJointChange : MotionErrorType.None;
        }

        /// <summary>
        /// Whether the wrist centre of the target can be reached in some branch (front or back,
        /// elbow up or down); msg tells why not.
        /// </summary>
        public bool ReachabilityToWristCenterPos(Matrix4 target, ref string msg)
        {
            if (!_defined)
            {
                msg = "The robot kinematics is not supported.";
                return false;
            }
            Vector3 wc = FlangeOf(target).MultiplyPoint(_wrist0Flange);
            foreach (bool back in new[] { false, true })
            {
                double theta1, r, v;
                if (ArmPlane(wc, back, out theta1, out r, out v) == MotionErrorType.None)
                {
                    double c = CosGamma(r, v);
                    if (c >= -1 - kEps && c <= 1 + kEps)
                    {
                        msg = string.Empty;
                        return true;
                    }
                }
            }
            msg = "The wrist centre is out of reach.";
            return false;
        }

        /// <summary>
        /// Configuration {cf1, cf4, cfx} of the joints (radians). Returns 0, or the joint of the
        /// singularity the joints are in: 2 wrist centre on axis 1, 3 arm stretched, 5 wrist.
        /// </summary>
        public int GetConfigFromJointValue(double[] joints, out int[] config)
        {
            config = new int[3];
            if (!_defined || joints == null || joints.Length < 6)
            {
                return -1;
            }
            double[] q = new double[10];
            System.Array.Copy(joints, q, 6);
            Matrix4 arm = Rot(0, q[0]) * Rot(1, q[1]) * Rot(2, q[2]);
            Vector3 h = _h0 * System.Math.Cos(q[0]) + _n0 * System.Math.Sin(q[0]);
            double r = (arm.MultiplyPoint(_wrist0) - _p[0]).Dot(h);
            double gamma = _phiB - _phiA - _sign3 * q[2];
            SetConfig(q, r < 0, System.Math.Sin(gamma) * _elbow0 < 0);
            config[0] = (int)q[6];
            config[1] = (int)q[7];
            config[2] = (int)q[9];
            if (System.Math.Abs(r) < kEps)
            {
                return 2;
            }
            if (System.Math.Abs(System.Math.Sin(gamma)) < kEps)
            {
                return 3;
            }
            if (System.Math.Abs(q[4]) < SingularityTolerance)
            {
                return 5;
            }
            return 0;
        }

        /// <summary>
        /// A circle through start, via and end is uncertain when two of the points (nearly)
        /// coincide or the three are (nearly) in line. Any length unit.
        /// </summary>
        public static MotionErrorType CheckMoveCircle(Matrix4 start, Matrix4 via, Matrix4 end)
        {
            Vector3 a = via.Translation - start.Translation;
            Vector3 b = end.Translation - via.Translation;
            Vector3 c = end.Translation - start.Translation;
            double la = a.Length(), lb = b.Length(), lc = c.Length();
            double longest = System.Math.Max(la, System.Math.Max(lb, lc));
            if (longest < 1e-9 || System.Math.Min(la, System.Math.Min(lb, lc)) < 1e-3 * longest)
            {
                return MotionErrorType.CircleUncertain;
            }
            if (a.Cross(b).Length() / (la * lb) < 1e-3)
            {
                return MotionErrorType.CircleUncertain;
            }
            return MotionErrorType.None;
        }

        #region Geometry

        Vector3 _wrist0Flange;

        bool DefineArm()
        {
            _z = _u[0];
            _n0 = _u[1];
            if (System.Math.Abs(_z.Dot(_n0)) > kEps || _n0.Cross(_u[2]).Length() > kEps)
            {
                return false;
            }
            _h0 = _n0.Cross(_z);
            _h0.Normalize();
            // Wrist centre: where axis 4 meets axis 5; axis 6 must pass through it in line with 4.
            Vector3 w;
            if (!Meet(_p[3], _u[3], _p[4], _u[4], out w) || System.Math.Abs(_u[3].Dot(_u[4])) > kEps
                || _u[3].Cross(_u[5]).Length() > kEps || (w - _p[5]).Cross(_u[5]).Length() > kEps)
            {
                return false;
            }
            _wrist0 = w;
            _wrist0Flange = _flange0.Inverse().MultiplyPoint(w);
            _sw = (w - _p[0]).Dot(_n0);
            double sr, sv, er, ev, wr, wv;
            Plane(_p[1], out sr, out sv);
            Plane(_p[2], out er, out ev);
            Plane(w, out wr, out wv);
            _sr = sr;
            _sv = sv;
            _l2 = System.Math.Sqrt((er - sr) * (er - sr) + (ev - sv) * (ev - sv));
            _l3 = System.Math.Sqrt((wr - er) * (wr - er) + (wv - ev) * (wv - ev));
            if (_l2 < kEps || _l3 < kEps)
            {
                return false;
            }
            _phiA = System.Math.Atan2(ev - sv, er - sr);
            _phiB = System.Math.Atan2(wv - ev, wr - er);
            _sign3 = _u[2].Dot(_n0) > 0 ? 1 : -1;
            _sign6 = _u[5].Dot(_u[3]) > 0 ? 1 : -1;
            _elbow0 = System.Math.Sin(_phiB - _phiA) >= 0 ? 1 : -1;
            return true;
        }

        void Plane(Vector3 p, out double r, out double v)
        {
            r = (p - _p[0]).Dot(_h0);
            v = (p - _p[0]).Dot(_z);
        }

        Matrix4 FlangeOf(Matrix4 target)
        {
            if (!_prepared)
            {
                PrepareIKCalculation();
            }
            return _robotHoldTool ? _pre * target * _post : _pre * target.Inverse() * _post;
        }

        /// <summary>
        /// Joint 1 and the wrist centre in the arm plane (r radial, v along axis 1) for the front or
        /// back branch.
        /// </summary>
        MotionErrorType ArmPlane(Vector3 wc, bool back, out double theta1, out double r, out double v)
        {
            Vector3 q = wc - _p[0];
            v = q.Dot(_z);
            double qx = q.Dot(_h0), qy = q.Dot(_n0);
            double rr = qx * qx + qy * qy - _sw * _sw;
            theta1 = r = 0;
            if (rr < -kEps)
            {
                return MotionErrorType.OutsideReach;
            }
            if (rr < kEps * kEps)
            {
                return MotionErrorType.Singularity;
            }
            r = back ? -System.Math.Sqrt(rr) : System.Math.Sqrt(rr);
            theta1 = System.Math.Atan2(qy, qx) - System.Math.Atan2(_sw, r);
            return MotionErrorType.None;
        }

        double CosGamma(double r, double v)
        {
            double dr = r - _sr, dv = v - _sv;
            return (dr * dr + dv * dv - _l2 * _l2 - _l3 * _l3) / (2 * _l2 * _l3);
        }

        MotionErrorType SolveBranch(Matrix4 flange, bool back, bool elbowFlip, bool wristFlip, out double[] q)
        {
            q = new double[10];
            Vector3 wc = flange.MultiplyPoint(_wrist0Flange);
            double r, v;
            MotionErrorType error = ArmPlane(wc, back, out q[0], out r, out v);
            if (error != MotionErrorType.None)
            {
                return error;
            }
            double c = CosGamma(r, v);
            if (c > 1 + kEps || c < -1 - kEps)
            {
                return MotionErrorType.OutsideReach;
            }
            c = System.Math.Max(-1, System.Math.Min(1, c));
            double gamma = System.Math.Acos(c) * (elbowFlip ? -_elbow0 : _elbow0);
            if (System.Math.Abs(System.Math.Sin(gamma)) < kEps)
            {
                return MotionErrorType.Singularity;
            }
            double psi = System.Math.Atan2(v - _sv, r - _sr) - System.Math.Atan2(_l3 * System.Math.Sin(gamma), _l2 + _l3 * c);
            q[1] = _phiA - psi;
            q[2] = _sign3 * (_phiB - _phiA - gamma);
            Matrix4 arm = Rot(0, q[0]) * Rot(1, q[1]) * Rot(2, q[2]);
            if ((arm.MultiplyPoint(_wrist0) - wc).Length() > 1e-6 * (1 + wc.Length()))
            {
                return MotionErrorType.KinProgram;
            }
            // Wrist: arm^-1 * flange * flange0^-1 = Rz(q4) Ry(q5) Rz(sign6 * q6) in the basis
            // (axis5 x axis4, axis5, axis4).
            Matrix4 g = arm.Inverse() * flange * _flange0.Inverse();
            Vector3[] w = { _u[4].Cross(_u[3]), _u[4], _u[3] };
            double[,] m = new double[3, 3];
            for (int j = 0; j < 3; j++)
            {
                Vector3 gw = g.MultiplyVector(w[j]);
                for (int i = 0; i < 3; i++)
                {
                    m[i, j] = w[i].Dot(gw);
                }
            }
            double s5 = System.Math.Sqrt(m[0, 2] * m[0, 2] + m[1, 2] * m[1, 2]);
            q[4] = System.Math.Atan2(s5, m[2, 2]);
            if (System.Math.Abs(q[4]) < SingularityTolerance)
            {
                return MotionErrorType.Singularity;
            }
            q[3] = System.Math.Atan2(m[1, 2], m[0, 2]);
            q[5] = _sign6 * System.Math.Atan2(m[2, 1], -m[2, 0]);
            if (wristFlip)
            {
                q[3] += System.Math.PI;
                q[4] = -q[4];
                q[5] += System.Math.PI;
            }
            for (int i = 0; i < 6; i++)
            {
                q[i] = Wrap(q[i]);
            }
            Matrix4 check = arm * Rot(3, q[3]) * Rot(4, q[4]) * Rot(5, q[5]) * _flange0;
            if (!Near(check, flange))
            {
                return MotionErrorType.KinProgram;
            }
            SetConfig(q, back, elbowFlip);
            return MotionErrorType.None;
        }

        /// <summary>
        /// Every solution equal to q up to whole turns with all joints in their limits.
        /// </summary>
        List<double[]> Turns(double[] q)
        {
            List<double[]> result = new List<double[]> { (double[])q.Clone() };
            for (int i = 0; i < 6; i++)
            {
                List<double[]> next = new List<double[]>();
                foreach (double[] s in result)
                {
                    for (int k = -2; k <= 2; k++)
                    {
                        double a = q[i] + k * 2 * System.Math.PI;
                        if (a >= _lower[i] - 1e-9 && a <= _upper[i] + 1e-9)
                        {
                            double[] t = (double[])s.Clone();
                            t[i] = a;
                            next.Add(t);
                        }
                    }
                }
                result = next;
            }
            foreach (double[] s in result)
            {
                s[6] = Quadrant(s[0]);
                s[7] = Quadrant(s[3]);
                s[8] = Quadrant(s[5]);
            }
            return result;
        }

        static int Preference(double[] s, int cf1, int cf4)
        {
            return ((int)s[6] == cf1 || Turn((int)s[6]) == Turn(cf1) ? 0 : 2) + ((int)s[7] == cf4 || Turn((int)s[7]) == Turn(cf4) ? 0 : 1);
        }

        static int Turn(int quadrant)
        {
            return (int)System.Math.Floor(quadrant / 4.0);
        }

        void SetConfig(double[] q, bool back, bool elbowFlip)
        {
            q[6] = Quadrant(q[0]);
            q[7] = Quadrant(q[3]);
            q[8] = Quadrant(q[5]);
            q[9] = (back ? 4 : 0) + (elbowFlip ? 2 : 0) + (q[4] < 0 ? 1 : 0);
        }

        static double Quadrant(double angle)
        {
            return System.Math.Floor(angle / (System.Math.PI / 2) + 1e-9);
        }

        static string ConfigText(double[] s)
        {
            return "[" + (int)s[6] + "," + (int)s[7] + "," + (int)s[8] + "," + (int)s[9] + "]";
        }

        static double Wrap(double a)
        {
            while (a > System.Math.PI)
            {
                a -= 2 * System.Math.PI;
            }
            while (a <= -System.Math.PI)
            {
                a += 2 * System.Math.PI;
            }
            return a;
        }

        /// <summary>
        /// Rotation by angle about joint axis i at zero joints (in the base frame).
        /// </summary>
        Matrix4 Rot(int i, double angle)
        {
            Matrix4 m = Matrix4.Identity;
            m.Rotate(_p[i], _u[i], angle);
            return m;
        }

        static bool Near(Matrix4 a, Matrix4 b)
        {
            return (a.Translation - b.Translation).Length() < 1e-6 * (1 + b.Translation.Length())
                && (new Vector3(a.x) - new Vector3(b.x)).Length() < 1e-6 && (new Vector3(a.y) - new Vector3(b.y)).Length() < 1e-6
                && (new Vector3(a.z) - new Vector3(b.z)).Length() < 1e-6;
        }

        /// <summary>
        /// The point where two lines meet (the middle of their shortest link); false when they
        /// are parallel or pass each other.
        /// </summary>
        static bool Meet(Vector3 p1, Vector3 d1, Vector3 p2, Vector3 d2, out Vector3 point)
        {
            point = p1;
            Vector3 n = d1.Cross(d2);
            double nn = n.Dot(n);
            if (nn < kEps * kEps)
            {
                return false;
            }
            Vector3 w = p2 - p1;
            double t1 = w.Cross(d2).Dot(n) / nn;
            double t2 = w.Cross(d1).Dot(n) / nn;
            Vector3 a = p1 + d1 * t1, b = p2 + d2 * t2;
            point = (a + b) * 0.5;
            return (a - b).Length() < kEps;
        }

        #endregion
    }
}
