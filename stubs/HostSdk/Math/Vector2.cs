// Stand-in for the host program's SDK: a 2D vector with components u and v.
namespace DRAVEVIO.Robotics.Math
{
    public struct Vector2
    {
        public double u;
        public double v;

        public Vector2(double u, double v)
        {
            this.u = u;
            this.v = v;
        }
    }
}
