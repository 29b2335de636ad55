// Stand-in for the host program's SDK: a mutable 4x4 homogeneous transform held as four columns
// x, y, z (axes) and t (translation).
using System;

namespace DRAVEVIO.Robotics.Math
{
    public struct Matrix4
    {
        public Vector4 x;
        public Vector4 y;
        public Vector4 z;
        public Vector4 t;

        public Matrix4(Vector4 x, Vector4 y, Vector4 z, Vector4 t)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.t = t;
        }

        public Matrix4(Vector3 x, Vector3 y, Vector3 z, Vector3 t)
            : this(new Vector4(x, 0), new Vector4(y, 0), new Vector4(z, 0), new Vector4(t, 1))
        {
        }

        public Matrix4(Vector3 translation)
            : this(new Vector4(1, 0, 0, 0), new Vector4(0, 1, 0, 0), new Vector4(0, 0, 1, 0), new Vector4(translation, 1))
        {
        }

        public Matrix4(Vector3 translation, Vector3 eulerZYX)
            : this(translation)
        {
            EulerZYX = eulerZYX;
        }

        public Matrix4(Vector3 translation, Quaternion rotation)
            : this(translation)
        {
            Quaternion = rotation;
        }

        public static Matrix4 Identity => new Matrix4(Vector3.ZeroVector);

        /// Element at row r, column c.
        private double this[int r, int c]
        {
            get { return Column(c)[r]; }
        }

        private Vector4 Column(int c)
        {
            switch (c)
            {
                case 0: return x;
                case 1: return y;
                case 2: return z;
                case 3: return t;
                default: throw new IndexOutOfRangeException();
            }
        }

        public Vector3 Translation
        {
            get { return new Vector3(t.x, t.y, t.z); }
            set
            {
                t.x = value.x;
                t.y = value.y;
                t.z = value.z;
            }
        }

        /// Euler angles (x, y, z) of the rotation Rz(z) * Ry(y) * Rx(x), in radians.
        public Vector3 EulerZYX
        {
            get
            {
                double cb = System.Math.Sqrt(x.x * x.x + x.y * x.y);
                double b = System.Math.Atan2(-x.z, cb);
                if (cb > 1e-9)
                {
                    return new Vector3(System.Math.Atan2(y.z, z.z), b, System.Math.Atan2(x.y, x.x));
                }
                // Gimbal lock: only x - z (b = +90°) or x + z (b = -90°) is defined; z is taken as 0.
                double a = b > 0 ? System.Math.Atan2(y.x, y.y) : System.Math.Atan2(-y.x, y.y);
                return new Vector3(a, b, 0);
            }
            set
            {
                SetRotation(RotZ(value.z) * RotY(value.y) * RotX(value.x));
            }
        }

        /// Euler angles (x, y, z) of the rotation Rx(x) * Ry(y) * Rz(z), in radians.
        public Vector3 EulerXYZ
        {
            get
            {
                double cb = System.Math.Sqrt(x.x * x.x + y.x * y.x);
                double b = System.Math.Atan2(z.x, cb);
                if (cb > 1e-9)
                {
                    return new Vector3(System.Math.Atan2(-z.y, z.z), b, System.Math.Atan2(-y.x, x.x));
                }
                double a = b > 0 ? System.Math.Atan2(x.y, y.y) : System.Math.Atan2(-x.y, y.y);
                return new Vector3(a, b, 0);
            }
            set
            {
                SetRotation(RotX(value.x) * RotY(value.y) * RotZ(value.z));
            }
        }

        public Quaternion Quaternion
        {
            get
            {
                // Shepperd's method on the rotation part, scalar part kept non-negative.
                double m00 = x.x, m11 = y.y, m22 = z.z;
                double tr = m00 + m11 + m22;
                Quaternion q;
                if (tr > 0)
                {
                    double s = System.Math.Sqrt(tr + 1.0) * 2;
                    q = new Quaternion(0.25 * s, (y.z - z.y) / s, (z.x - x.z) / s, (x.y - y.x) / s);
                }
                else if (m00 > m11 && m00 > m22)
                {
                    double s = System.Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
                    q = new Quaternion((y.z - z.y) / s, 0.25 * s, (y.x + x.y) / s, (z.x + x.z) / s);
                }
                else if (m11 > m22)
                {
                    double s = System.Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
                    q = new Quaternion((z.x - x.z) / s, (y.x + x.y) / s, 0.25 * s, (z.y + y.z) / s);
                }
                else
                {
                    double s = System.Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
                    q = new Quaternion((x.y - y.x) / s, (z.x + x.z) / s, (z.y + y.z) / s, 0.25 * s);
                }
                if (q.q1 < 0)
                {
                    q = new Quaternion(-q.q1, -q.q2, -q.q3, -q.q4);
                }
                double n = System.Math.Sqrt(q.Dot(q));
                return new Quaternion(q.q1 / n, q.q2 / n, q.q3 / n, q.q4 / n);
            }
            set
            {
                double n = System.Math.Sqrt(value.Dot(value));
                double w = value.q1 / n, a = value.q2 / n, b = value.q3 / n, c = value.q4 / n;
                x = new Vector4(1 - 2 * (b * b + c * c), 2 * (a * b + w * c), 2 * (a * c - w * b), 0);
                y = new Vector4(2 * (a * b - w * c), 1 - 2 * (a * a + c * c), 2 * (b * c + w * a), 0);
                z = new Vector4(2 * (a * c + w * b), 2 * (b * c - w * a), 1 - 2 * (a * a + b * b), 0);
            }
        }

        public bool IsNaN
        {
            get
            {
                for (int c = 0; c < 4; c++)
                {
                    for (int r = 0; r < 4; r++)
                    {
                        if (double.IsNaN(this[r, c]))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public Vector3 GetAxisVector(Axis axis)
        {
            switch (axis)
            {
                case Axis.X: return new Vector3(x);
                case Axis.Y: return new Vector3(y);
                case Axis.Z: return new Vector3(z);
                default: throw new ArgumentException("No axis vector for " + axis);
            }
        }

        public bool IsIdentity()
        {
            return AlmostEquals(Identity);
        }

        public bool AlmostEquals(Matrix4 m)
        {
            return AlmostEquals(m, Globals.Epsilon);
        }

        /// True when every element differs by at most tolerance.
        public bool AlmostEquals(Matrix4 m, double tolerance)
        {
            for (int c = 0; c < 4; c++)
            {
                for (int r = 0; r < 4; r++)
                {
                    if (System.Math.Abs(this[r, c] - m[r, c]) > tolerance)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// Inverse of the affine transform (rotation/scale part and translation).
        public Matrix4 Inverse()
        {
            double a = x.x, b = y.x, c = z.x;
            double d = x.y, e = y.y, f = z.y;
            double g = x.z, h = y.z, k = z.z;
            double det = a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
            // Rows of the inverse 3x3 part, from the adjugate.
            Vector3 r0 = new Vector3(e * k - f * h, c * h - b * k, b * f - c * e) / det;
            Vector3 r1 = new Vector3(f * g - d * k, a * k - c * g, c * d - a * f) / det;
            Vector3 r2 = new Vector3(d * h - e * g, b * g - a * h, a * e - b * d) / det;
            Vector3 tr = Translation;
            Matrix4 inv = new Matrix4(
                new Vector3(r0.x, r1.x, r2.x),
                new Vector3(r0.y, r1.y, r2.y),
                new Vector3(r0.z, r1.z, r2.z),
                new Vector3(-r0.Dot(tr), -r1.Dot(tr), -r2.Dot(tr)));
            return inv;
        }

        /// Inverts in place a transform made of a rotation and a translation only.
        public void InvertRigid()
        {
            Vector3 ax = new Vector3(x), ay = new Vector3(y), az = new Vector3(z), tr = Translation;
            x = new Vector4(ax.x, ay.x, az.x, 0);
            y = new Vector4(ax.y, ay.y, az.y, 0);
            z = new Vector4(ax.z, ay.z, az.z, 0);
            t = new Vector4(-ax.Dot(tr), -ay.Dot(tr), -az.Dot(tr), 1);
        }

        /// this * m.
        public Matrix4 Multiply(Matrix4 m)
        {
            return new Matrix4(Apply(m.x), Apply(m.y), Apply(m.z), Apply(m.t));
        }

        /// The direction rotated (and scaled) by this transform, translation left out.
        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(Apply(new Vector4(v, 0)));
        }

        /// The point transformed by this transform.
        public Vector3 MultiplyPoint(Vector3 p)
        {
            return new Vector3(Apply(new Vector4(p, 1)));
        }

        /// Rotates in place by angle (radians) about the line through center along axis, both in
        /// the parent frame.
        public void Rotate(Vector3 center, Vector3 axis, double angle)
        {
            Matrix4 r = Identity;
            r.SetRotation(AxisAngle(axis, angle));
            r.Translation = center - r.MultiplyVector(center);
            this = r.Multiply(this);
        }

        /// Rotates in place by angle (radians) about axis through the parent frame's origin.
        public void Rotate(Vector3 axis, double angle)
        {
            Rotate(Vector3.ZeroVector, axis, angle);
        }

        /// Scales every column's x, y and z by s (translation included), as diag(s, s, s, 1) * this.
        public void Scale(double s)
        {
            x = new Vector4(x.x * s, x.y * s, x.z * s, x.w);
            y = new Vector4(y.x * s, y.y * s, y.z * s, y.w);
            z = new Vector4(z.x * s, z.y * s, z.z * s, z.w);
            t = new Vector4(t.x * s, t.y * s, t.z * s, t.w);
        }

        /// Moves in place by v given in the parent frame.
        public void Translate(Vector3 v)
        {
            Translation = Translation + v;
        }

        /// Moves in place by v given in this frame's own axes.
        public void TranslateLocal(Vector3 v)
        {
            Translation = MultiplyPoint(v);
        }

        public void TranslateLocal(double dx, double dy, double dz)
        {
            TranslateLocal(new Vector3(dx, dy, dz));
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            return a.Multiply(b);
        }

        public override string ToString()
        {
            return "[" + x + " " + y + " " + z + " " + t + "]";
        }

        private Vector4 Apply(Vector4 v)
        {
            return x * v.x + y * v.y + z * v.z + t * v.w;
        }

        private void SetRotation(Matrix4 r)
        {
            x = r.x;
            y = r.y;
            z = r.z;
        }

        private static Matrix4 RotX(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(1, 0, 0), new Vector3(0, c, s), new Vector3(0, -s, c), Vector3.ZeroVector);
        }

        private static Matrix4 RotY(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(c, 0, -s), new Vector3(0, 1, 0), new Vector3(s, 0, c), Vector3.ZeroVector);
        }

        private static Matrix4 RotZ(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(c, s, 0), new Vector3(-s, c, 0), new Vector3(0, 0, 1), Vector3.ZeroVector);
        }

        /// Rotation by angle about the (normalized) axis, Rodrigues' formula.
        private static Matrix4 AxisAngle(Vector3 axis, double angle)
        {
            axis.Normalize();
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle), u = 1 - c;
            double ax = axis.x, ay = axis.y, az = axis.z;
            return new Matrix4(
                new Vector3(c + ax * ax * u, ay * ax * u + az * s, az * ax * u - ay * s),
                new Vector3(ax * ay * u - az * s, c + ay * ay * u, az * ay * u + ax * s),
                new Vector3(ax * az * u + ay * s, ay * az * u - ax * s, c + az * az * u),
                Vector3.ZeroVector);
        }
    }
}
