// Stand-in for the host program's SDK: a chain of edges (a curve) of a body.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Wire
    {
        private readonly List<Edge> _edges = new List<Edge>();

        // Each array is one edge's points; consecutive edges share their end points.
        internal Wire(Body body, IEnumerable<Vector3[]> edges)
        {
            Body = body;
            foreach (Vector3[] points in edges)
            {
                _edges.Add(new Edge(this, points));
            }
        }

        public Body Body { get; private set; }

        public Edge[] GetEdges()
        {
            return _edges.ToArray();
        }

        // All points along the wire, in the frame of the body, shared end points once.
        internal List<Vector3> Points()
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Edge edge in _edges)
            {
                for (int i = points.Count == 0 ? 0 : 1; i < edge.Points.Length; i++)
                {
                    points.Add(edge.Points[i]);
                }
            }
            return points;
        }
    }
}
