// Stand-in for the host program's SDK: an end point of an edge.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Vertex
    {
        internal Vertex(Vector3 position)
        {
            Position = position;
        }

        // In the frame of the body.
        public Vector3 Position { get; private set; }
    }
}
