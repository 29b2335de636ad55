// Replacement for the third-party QualeLia.AdditionalTools library: pose interpolation on a line or a circle.
using DRAVEVIO.Robotics.Math;

namespace QualeLia.AdditionalTools
{
    /// <summary>
    /// Poses from a start to an end pose, on the line between them or on the circle through a
    /// circle point. Step 0 is the start, step Count - 1 the end; neighbouring steps lie at most
    /// max_ipo_dist_pos apart (translation units) and turn at most max_ipo_dist_ori (radians).
    /// The orientation turns the short way, on a circle from the start to the circle point's
    /// orientation and on to the end's.
    /// </summary>
    public class CKT_IPOMatrix
    {
        private readonly Matrix4 _start;
        private readonly Matrix4 _cir;
        private readonly Matrix4 _to;
        private readonly bool _circular;
        private readonly int _steps;
        private Vector3 _center;
        private Vector3 _e1;
        private Vector3 _e2;
        private double _radius;
        private double _cirAngle;
        private double _toAngle;

        public CKT_IPOMatrix(Matrix4 start, Matrix4 to, double max_ipo_dist_pos, double max_ipo_dist_ori)
        {
            _start = start;
            _to = to;
            _steps = Steps((to.Translation - start.Translation).Length(), max_ipo_dist_pos, Angle(start.Quaternion, to.Quaternion), max_ipo_dist_ori);
        }

        public CKT_IPOMatrix(Matrix4 start, Matrix4 cir, Matrix4 to, double max_ipo_dist_pos, double max_ipo_dist_ori)
            : this(start, to, max_ipo_dist_pos, max_ipo_dist_ori)
        {
            _cir = cir;
            Vector3 u = cir.Translation - start.Translation;
            Vector3 v = to.Translation - start.Translation;
            Vector3 w = u.Cross(v);
            // Points (nearly) in line define no circle: the line from start to end is kept.
            if (w.Length() <= 1e-9 * System.Math.Max(1e-9, u.Length() * v.Length()))
            {
                return;
            }
            _center = start.Translation + (v * u.SquareLength() - u * v.SquareLength()).Cross(w) / (2 * w.SquareLength());
            _radius = (start.Translation - _center).Length();
            _e1 = (start.Translation - _center) / _radius;
            Vector3 n = w / w.Length();
            _e2 = n.Cross(_e1);
            _cirAngle = AngleOnCircle(cir.Translation);
            _toAngle = AngleOnCircle(to.Translation);
            _circular = true;
            double ori1 = Angle(start.Quaternion, cir.Quaternion);
            double ori2 = Angle(cir.Quaternion, to.Quaternion);
            int steps = Steps(_radius * _toAngle, max_ipo_dist_pos, 0, max_ipo_dist_ori);
            steps = System.Math.Max(steps, Steps(0, max_ipo_dist_pos, ori1 * _toAngle / _cirAngle, max_ipo_dist_ori));
            steps = System.Math.Max(steps, Steps(0, max_ipo_dist_pos, ori2 * _toAngle / (_toAngle - _cirAngle), max_ipo_dist_ori));
            _steps = System.Math.Max(steps, 2);
        }

        public int Count
        {
            get { return _steps + 1; }
        }

        public Matrix4 ExecuteStep(int i)
        {
            double s = (double)i / _steps;
            if (!_circular)
            {
                Vector3 p = _start.Translation + (_to.Translation - _start.Translation) * s;
                return new Matrix4(p, Slerp(_start.Quaternion, _to.Quaternion, s));
            }
            double angle = _toAngle * s;
            Vector3 pos = _center + (_e1 * System.Math.Cos(angle) + _e2 * System.Math.Sin(angle)) * _radius;
            Quaternion q = angle <= _cirAngle
                ? Slerp(_start.Quaternion, _cir.Quaternion, angle / _cirAngle)
                : Slerp(_cir.Quaternion, _to.Quaternion, (angle - _cirAngle) / (_toAngle - _cirAngle));
            return new Matrix4(pos, q);
        }

        // Angle from the start point about the circle's normal, 0 to 2 pi.
        private double AngleOnCircle(Vector3 p)
        {
            Vector3 d = p - _center;
            double a = System.Math.Atan2(d.Dot(_e2), d.Dot(_e1));
            return a < 0 ? a + 2 * System.Math.PI : a;
        }

        private static int Steps(double distance, double maxPos, double angle, double maxOri)
        {
            double n = 1;
            if (maxPos > 0)
            {
                n = System.Math.Max(n, System.Math.Ceiling(distance / maxPos - 1e-9));
            }
            if (maxOri > 0)
            {
                n = System.Math.Max(n, System.Math.Ceiling(angle / maxOri - 1e-9));
            }
            return (int)System.Math.Min(n, 100000);
        }

        // Rotation angle between two orientations, 0 to pi.
        private static double Angle(Quaternion a, Quaternion b)
        {
            double d = System.Math.Min(1, System.Math.Abs(a.Dot(b)));
            return 2 * System.Math.Acos(d);
        }

        private static Quaternion Slerp(Quaternion a, Quaternion b, double t)
        {
            double d = a.Dot(b);
            if (d < 0)
            {
                b = new Quaternion(-b.q1, -b.q2, -b.q3, -b.q4);
                d = -d;
            }
            double ka = 1 - t, kb = t;
            if (d < 0.9999)
            {
                double theta = System.Math.Acos(d);
                ka = System.Math.Sin((1 - t) * theta) / System.Math.Sin(theta);
                kb = System.Math.Sin(t * theta) / System.Math.Sin(theta);
            }
            Quaternion q = new Quaternion(ka * a.q1 + kb * b.q1, ka * a.q2 + kb * b.q2, ka * a.q3 + kb * b.q3, ka * a.q4 + kb * b.q4);
            double n = System.Math.Sqrt(q.Dot(q));
            return new Quaternion(q.q1 / n, q.q2 / n, q.q3 / n, q.q4 / n);
        }
    }
}
