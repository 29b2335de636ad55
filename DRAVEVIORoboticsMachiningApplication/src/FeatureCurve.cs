using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// A feature curve of a geometry group: wires run one after the other, starting at the first
    /// wire's start point. A closed curve ends where it starts.
    /// </summary>
    public class FeatureCurve
    {
        // Lengths below this count as zero (metres).
        private const double LengthTolerance = 1e-9;
        // Largest gap between the end and the start of a closed curve (metres).
        private const double ClosedTolerance = 1e-6;

        public FeatureCurve(string name, IEnumerable<WireFace> wireFaces)
        {
            Name = name;
            WireFaces = new List<WireFace>(wireFaces);
        }

        public string Name { get; set; }

        /// <summary>
        /// The curve's wires in running order.
        /// </summary>
        public List<WireFace> WireFaces { get; private set; }

        /// <summary>
        /// A copy with a list of its own: changing the copy's start replaces wires in its list
        /// only, and never changes a wire.
        /// </summary>
        public FeatureCurve Clone()
        {
            return new FeatureCurve(Name, WireFaces);
        }

        /// <summary>
        /// Moves the start point of a closed curve to the point at the fraction per (0..1) of its
        /// length. The wire holding that point is split there into new wires (one when it is
        /// the curve's only wire) and the wires are put in order from the new start. The wires
        /// taken out go to deletedWireFaces, the new ones to addedWireFaces. False for an open
        /// curve or one without length; nothing is changed then.
        /// </summary>
        public bool ModifyStartPoint(double per, ref List<WireFace> deletedWireFaces, ref List<WireFace> addedWireFaces)
        {
            int wireIndex;
            int segment;
            double t;
            if (!IsClosed() || !Locate(per, out wireIndex, out segment, out t))
            {
                return false;
            }
            if (deletedWireFaces == null)
            {
                deletedWireFaces = new List<WireFace>();
            }
            if (addedWireFaces == null)
            {
                addedWireFaces = new List<WireFace>();
            }

            List<WireFace> before = WireFaces.GetRange(0, wireIndex);
            List<WireFace> after = WireFaces.GetRange(wireIndex + 1, WireFaces.Count - wireIndex - 1);
            WireFace split = WireFaces[wireIndex];
            List<WireFace> reordered = new List<WireFace>();
            if (segment == 0 && t == 0)
            {
                // The point is where a wire starts: only the order changes.
                reordered.Add(split);
                reordered.AddRange(after);
                reordered.AddRange(before);
            }
            else
            {
                List<Vector3> points = Points(split.Wire);
                Vector3 p = t > 0 ? points[segment] + (points[segment + 1] - points[segment]) * t : points[segment];
                List<Vector3> head = points.GetRange(0, segment + 1);
                if (t > 0)
                {
                    head.Add(p);
                }
                List<Vector3> tail = new List<Vector3> { p };
                tail.AddRange(points.GetRange(segment + 1, points.Count - segment - 1));

                List<WireFace> created = new List<WireFace>();
                if (WireFaces.Count == 1)
                {
                    // One closed wire: it runs on from its old start, which its end meets.
                    tail.AddRange(head.GetRange(1, head.Count - 1));
                    created.Add(CreateWireFace(tail, split));
                    reordered.AddRange(created);
                }
                else
                {
                    created.Add(CreateWireFace(tail, split));
                    created.Add(CreateWireFace(head, split));
                    reordered.Add(created[0]);
                    reordered.AddRange(after);
                    reordered.AddRange(before);
                    reordered.Add(created[1]);
                }
                deletedWireFaces.Add(split);
                addedWireFaces.AddRange(created);
            }
            WireFaces = reordered;
            return true;
        }

        /// <summary>
        /// The global point at the fraction per (0..1) of the curve's length; false when the
        /// curve has no length.
        /// </summary>
        internal bool TryGetPointAt(double per, out Vector3 point)
        {
            int wireIndex;
            int segment;
            double t;
            point = Vector3.ZeroVector;
            if (!Locate(per, out wireIndex, out segment, out t))
            {
                return false;
            }
            List<Vector3> points = GlobalPoints(WireFaces[wireIndex].Wire);
            point = t > 0 ? points[segment] + (points[segment + 1] - points[segment]) * t : points[segment];
            return true;
        }

        /// <summary>
        /// The curve's length (global).
        /// </summary>
        internal double Length()
        {
            double length = 0;
            foreach (WireFace wf in WireFaces)
            {
                List<Vector3> points = GlobalPoints(wf.Wire);
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    length += points[i].Distance(points[i + 1]);
                }
            }
            return length;
        }

        /// <summary>
        /// The points of a wire from start to end in its body's frame; edge ends once.
        /// </summary>
        internal static List<Vector3> Points(Wire wire)
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Edge edge in wire.GetEdges())
            {
                for (int i = points.Count == 0 ? 0 : 1; i < edge.Points.Length; i++)
                {
                    points.Add(edge.Points[i]);
                }
            }
            return points;
        }

        /// <summary>
        /// The points of a wire from start to end, global.
        /// </summary>
        internal static List<Vector3> GlobalPoints(Wire wire)
        {
            Matrix4 m = wire.Body.Transform.GlobalMatrix;
            List<Vector3> points = Points(wire);
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = m.MultiplyPoint(points[i]);
            }
            return points;
        }

        private bool IsClosed()
        {
            if (WireFaces.Count == 0)
            {
                return false;
            }
            List<Vector3> first = GlobalPoints(WireFaces[0].Wire);
            List<Vector3> last = GlobalPoints(WireFaces[WireFaces.Count - 1].Wire);
            return first.Count > 1 && last.Count > 1 && first[0].Distance(last[last.Count - 1]) <= ClosedTolerance;
        }

        // Finds the point at the fraction per of the length (measured globally): wire, segment
        // and the fraction t (0 <= t < 1) along that segment. The curve's end counts as its start.
        private bool Locate(double per, out int wireIndex, out int segment, out double t)
        {
            wireIndex = 0;
            segment = 0;
            t = 0;
            double total = Length();
            if (total <= LengthTolerance)
            {
                return false;
            }
            double s = System.Math.Max(0, System.Math.Min(1, per)) * total;
            double run = 0;
            for (int k = 0; k < WireFaces.Count; k++)
            {
                List<Vector3> points = GlobalPoints(WireFaces[k].Wire);
                for (int j = 0; j + 1 < points.Count; j++)
                {
                    double length = points[j].Distance(points[j + 1]);
                    if (s < run + length - LengthTolerance)
                    {
                        wireIndex = k;
                        segment = j;
                        double along = System.Math.Max(0, s - run);
                        t = along <= LengthTolerance ? 0 : along / length;
                        return true;
                    }
                    run += length;
                }
            }
            return true;
        }

        // A new wire through the points (in the frame of the split wire's body), placed where that body is.
        private static WireFace CreateWireFace(List<Vector3> points, WireFace split)
        {
            Body body = Body.CreatePolyLine(points.ToArray());
            body.Name = split.Wire.Body.Name;
            body.Transform.GlobalMatrix = split.Wire.Body.Transform.GlobalMatrix;
            return new WireFace(body.Wires[0]);
        }
    }
}
