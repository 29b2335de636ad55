// Stand-in for the host program's SDK: a mutable 3D vector.
using System;

namespace DRAVEVIO.Robotics.Math
{
    public struct Vector3
    {
        public double x;
        public double y;
        public double z;

        public Vector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(double[] v)
        {
            x = v[0];
            y = v[1];
            z = v[2];
        }

        public Vector3(Vector4 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        public static Vector3 ZeroVector => new Vector3(0, 0, 0);
        public static Vector3 XVector => new Vector3(1, 0, 0);
        public static Vector3 YVector => new Vector3(0, 1, 0);
        public static Vector3 ZVector => new Vector3(0, 0, 1);

        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public double Length()
        {
            return System.Math.Sqrt(x * x + y * y + z * z);
        }

        public double SquareLength()
        {
            return x * x + y * y + z * z;
        }

        public void Normalize()
        {
            double l = Length();
            if (l > 0)
            {
                x /= l;
                y /= l;
                z /= l;
            }
        }

        public double Distance(Vector3 v)
        {
            return (this - v).Length();
        }

        public double Dot(Vector3 v)
        {
            return x * v.x + y * v.y + z * v.z;
        }

        public Vector3 Cross(Vector3 v)
        {
            return new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
        }

        public Vector3 Subtract(Vector3 v)
        {
            return this - v;
        }

        /// Angle between the two vectors, 0 to pi.
        public double Angle(Vector3 v)
        {
            return System.Math.Atan2(Cross(v).Length(), Dot(v));
        }

        public bool AlmostEquals(Vector3 v)
        {
            return Globals.AlmostEquals(x, v.x) && Globals.AlmostEquals(y, v.y) && Globals.AlmostEquals(z, v.z);
        }

        /// The point given in frame `from` expressed in frame `to`.
        public Vector3 TransformPoint(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().MultiplyPoint(from.MultiplyPoint(this));
        }

        /// The direction given in frame `from` expressed in frame `to`.
        public Vector3 TransformVector(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().MultiplyVector(from.MultiplyVector(this));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, double s) => new Vector3(a.x * s, a.y * s, a.z * s);
        public static Vector3 operator *(double s, Vector3 a) => a * s;
        public static Vector3 operator /(Vector3 a, double s) => new Vector3(a.x / s, a.y / s, a.z / s);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object obj) => obj is Vector3 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() * 397) ^ (z.GetHashCode() * 17);

        /// Numbers separated by spaces, so texts that split on commas keep a vector in one piece.
        public override string ToString()
        {
            return "[" + Globals.Format(x) + " " + Globals.Format(y) + " " + Globals.Format(z) + "]";
        }
    }
}
