// Stand-in for the host program's SDK: a rotation quaternion, q1 the scalar part, q2..q4 the vector part.
using System;

namespace DRAVEVIO.Robotics.Math
{
    public struct Quaternion
    {
        public double q1;
        public double q2;
        public double q3;
        public double q4;

        public Quaternion(double q1, double q2, double q3, double q4)
        {
            this.q1 = q1;
            this.q2 = q2;
            this.q3 = q3;
            this.q4 = q4;
        }

        /// The rotation of the ZYX Euler angles (radians): Rz(rz) * Ry(ry) * Rx(rx).
        public Quaternion(double rx, double ry, double rz)
        {
            double cx = System.Math.Cos(rx / 2), sx = System.Math.Sin(rx / 2);
            double cy = System.Math.Cos(ry / 2), sy = System.Math.Sin(ry / 2);
            double cz = System.Math.Cos(rz / 2), sz = System.Math.Sin(rz / 2);
            q1 = cz * cy * cx + sz * sy * sx;
            q2 = cz * cy * sx - sz * sy * cx;
            q3 = cz * sy * cx + sz * cy * sx;
            q4 = sz * cy * cx - cz * sy * sx;
        }

        public static Quaternion Identity => new Quaternion(1, 0, 0, 0);

        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return q1;
                    case 1: return q2;
                    case 2: return q3;
                    case 3: return q4;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0: q1 = value; break;
                    case 1: q2 = value; break;
                    case 2: q3 = value; break;
                    case 3: q4 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public double Dot(Quaternion q)
        {
            return q1 * q.q1 + q2 * q.q2 + q3 * q.q3 + q4 * q.q4;
        }

        public override string ToString()
        {
            return "[" + Globals.Format(q1) + " " + Globals.Format(q2) + " " + Globals.Format(q3) + " " + Globals.Format(q4) + "]";
        }
    }
}
