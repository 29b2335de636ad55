// Stand-in for the host program's SDK: a planar face of a body, kept as its boundary points.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Face
    {
        internal Face(Body body, Vector3[] boundary)
        {
            Body = body;
            Boundary = boundary;
        }

        public Body Body { get; private set; }

        // The closed boundary, in the frame of the body.
        public Vector3[] Boundary { get; private set; }
    }
}
