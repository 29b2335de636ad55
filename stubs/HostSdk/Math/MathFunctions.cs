// Stand-in for the host program's SDK: geometry functions.
namespace DRAVEVIO.Robotics.Math
{
    public static class MathFunctions
    {
        /// The circle through three points: its radius, center and unit normal (p1 -> p2 -> p3 runs
        /// counterclockwise about the normal). False, with zero results, when the points are
        /// collinear or coincide.
        public static bool ThreePointCircle(Vector3 p1, Vector3 p2, Vector3 p3, out double radius, out Vector3 center, out Vector3 normal)
        {
            Vector3 a = p1 - p3;
            Vector3 b = p2 - p3;
            Vector3 axb = a.Cross(b);
            double n2 = axb.Dot(axb);
            double scale = System.Math.Max(a.Dot(a), b.Dot(b));
            if (scale == 0 || n2 <= 1e-24 * scale * scale)
            {
                radius = 0;
                center = Vector3.ZeroVector;
                normal = Vector3.ZeroVector;
                return false;
            }
            center = p3 + (a.Dot(a) * b - b.Dot(b) * a).Cross(axb) / (2 * n2);
            radius = center.Distance(p1);
            normal = (p2 - p1).Cross(p3 - p2);
            normal.Normalize();
            return true;
        }
    }
}
