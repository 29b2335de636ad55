// Stand-in for the host program's SDK: one edge of a wire, kept as its points (a line or a sampled arc).
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Edge
    {
        internal Edge(Wire wire, Vector3[] points)
        {
            Wire = wire;
            Points = points;
            StartVertex = new Vertex(points[0]);
            EndVertex = new Vertex(points[points.Length - 1]);
        }

        public Wire Wire { get; private set; }

        // In the frame of the body, from start to end.
        public Vector3[] Points { get; private set; }

        public Vertex StartVertex { get; private set; }

        public Vertex EndVertex { get; private set; }
    }
}
