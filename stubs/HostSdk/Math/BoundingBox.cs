// Stand-in for the host program's SDK: an axis-aligned box given by its two corners.
namespace DRAVEVIO.Robotics.Math
{
    public struct BoundingBox
    {
        public Vector3 min;
        public Vector3 max;

        public BoundingBox(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
