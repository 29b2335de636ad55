// Stand-in for the host program's SDK: what a body's shape spans (points, discs and balls), for its bounding box.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal struct Extent
    {
        public Vector3 Center;
        public Vector3 Normal;  // zero: a ball of Radius; else a disc of Radius across Normal
        public double Radius;   // zero: a point

        public static Extent Point(Vector3 p)
        {
            return new Extent { Center = p, Normal = Vector3.ZeroVector, Radius = 0 };
        }

        public static Extent Disc(Vector3 center, Vector3 normal, double radius)
        {
            return new Extent { Center = center, Normal = normal, Radius = radius };
        }

        public static Extent Ball(Vector3 center, double radius)
        {
            return new Extent { Center = center, Normal = Vector3.ZeroVector, Radius = radius };
        }

        public Extent Moved(Matrix4 m)
        {
            return new Extent { Center = m.MultiplyPoint(Center), Normal = m.MultiplyVector(Normal), Radius = Radius };
        }

        // The box of the extents, each moved by m; false when there is none.
        public static bool Box(IEnumerable<Extent> extents, Matrix4 m, out BoundingBox box)
        {
            bool any = false;
            box = new BoundingBox();
            foreach (Extent e in extents)
            {
                Extent g = e.Moved(m);
                Vector3 half = g.HalfSize();
                Vector3 lo = g.Center - half;
                Vector3 hi = g.Center + half;
                if (!any)
                {
                    box = new BoundingBox(lo, hi);
                    any = true;
                }
                else
                {
                    box = new BoundingBox(
                        new Vector3(System.Math.Min(box.min.x, lo.x), System.Math.Min(box.min.y, lo.y), System.Math.Min(box.min.z, lo.z)),
                        new Vector3(System.Math.Max(box.max.x, hi.x), System.Math.Max(box.max.y, hi.y), System.Math.Max(box.max.z, hi.z)));
                }
            }
            return any;
        }

        private Vector3 HalfSize()
        {
            double n = Normal.Length();
            if (Radius == 0 || n == 0)
            {
                return new Vector3(Radius, Radius, Radius);
            }
            Vector3 u = Normal / n;
            return new Vector3(Span(u.x), Span(u.y), Span(u.z));
        }

        private double Span(double c)
        {
            return Radius * System.Math.Sqrt(System.Math.Max(0, 1 - c * c));
        }
    }
}
