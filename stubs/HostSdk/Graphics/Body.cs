// Stand-in for the host program's SDK: a body of a part, kept as data (wires, faces and the extent of its shape).
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Body : ProjectObject
    {
        private const int SegmentsPerTurn = 64;

        private readonly List<Extent> _extents = new List<Extent>();
        private readonly List<Wire> _wires = new List<Wire>();
        private readonly List<Face> _faces = new List<Face>();
        private Color _color = Color.Gray;

        private Body()
        {
            Transform = new Transform(ParentGlobal, NotifyChanged);
        }

        public Transform Transform { get; private set; }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                NotifyChanged();
            }
        }

        public Wire[] Wires
        {
            get { return _wires.ToArray(); }
        }

        public Face[] Faces
        {
            get { return _faces.ToArray(); }
        }

        // The box around the body, in its parent's frame or (global) in the world frame; false for an empty body.
        internal bool TryGetBox(bool global, out BoundingBox box)
        {
            return Extent.Box(_extents, global ? Transform.GlobalMatrix : Transform.Matrix, out box);
        }

        public static Body CreateSolidCylinder(Matrix4 baseFrame, double radius, double height)
        {
            // The cylinder is kept only as its two end discs, with no faces or wires, unlike the
            // host SDK, whose solid cylinder has real faces.
            Body body = new Body();
            Vector3 axis = baseFrame.MultiplyVector(Vector3.ZVector);
            body._extents.Add(Extent.Disc(baseFrame.Translation, axis, radius));
            body._extents.Add(Extent.Disc(baseFrame.MultiplyPoint(new Vector3(0, 0, height)), axis, radius));
            return body;
        }

        public static Body CreateSolidCone(Matrix4 baseFrame, double radius, double height)
        {
            Body body = new Body();
            body._extents.Add(Extent.Disc(baseFrame.Translation, baseFrame.MultiplyVector(Vector3.ZVector), radius));
            body._extents.Add(Extent.Point(baseFrame.MultiplyPoint(new Vector3(0, 0, height))));
            return body;
        }

        public static Body CreateSolidSphere(Vector3 center, double radius)
        {
            // The sphere is kept only as a ball extent, with no faces or wires, unlike the host
            // SDK, whose solid sphere has a real face.
            Body body = new Body();
            body._extents.Add(Extent.Ball(center, radius));
            return body;
        }

        public static Body CreateSurfacePolygon(Vector3[] points)
        {
            return FromFaces(new[] { (Vector3[])points.Clone() });
        }

        public static Body CreateSurfaceFromCurve(Wire wire)
        {
            List<Vector3> points = wire.Points();
            Matrix4 m = wire.Body.Transform.Matrix;
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = m.MultiplyPoint(points[i]);
            }
            if (points.Count > 1 && points[0].AlmostEquals(points[points.Count - 1]))
            {
                points.RemoveAt(points.Count - 1);
            }
            return FromFaces(new[] { points.ToArray() });
        }

        public static Body CreatePolyLine(Vector3[] points)
        {
            List<Vector3[]> edges = new List<Vector3[]>();
            for (int i = 0; i + 1 < points.Length; i++)
            {
                edges.Add(new[] { points[i], points[i + 1] });
            }
            return FromWire(edges);
        }

        public static Body CreateCircle(Matrix4 center, double radius)
        {
            Vector3[] points = new Vector3[SegmentsPerTurn + 1];
            for (int i = 0; i <= SegmentsPerTurn; i++)
            {
                double a = 2 * System.Math.PI * i / SegmentsPerTurn;
                points[i] = center.MultiplyPoint(new Vector3(radius * System.Math.Cos(a), radius * System.Math.Sin(a), 0));
            }
            Body body = FromWire(new[] { points });
            body._extents.Clear();
            body._extents.Add(Extent.Disc(center.Translation, center.MultiplyVector(Vector3.ZVector), radius));
            return body;
        }

        // The arc from start through via to end.
        public static Body CreateArc(Vector3 start, Vector3 end, Vector3 via)
        {
            double radius;
            Vector3 center, normal;
            if (!MathFunctions.ThreePointCircle(start, via, end, out radius, out center, out normal))
            {
                return CreatePolyLine(new[] { start, end });
            }
            Vector3 u = (start - center) / radius;
            Vector3 v = normal.Cross(u);
            Vector3 e = end - center;
            double sweep = System.Math.Atan2(e.Dot(v), e.Dot(u));
            if (sweep <= 0)
            {
                sweep += 2 * System.Math.PI;
            }
            int n = System.Math.Max(2, (int)System.Math.Ceiling(sweep / (2 * System.Math.PI) * SegmentsPerTurn));
            Vector3[] points = new Vector3[n + 1];
            for (int i = 0; i <= n; i++)
            {
                double a = sweep * i / n;
                points[i] = center + radius * System.Math.Cos(a) * u + radius * System.Math.Sin(a) * v;
            }
            points[n] = end;
            return FromWire(new[] { points });
        }

        // Sweeps the face along the path (or along direction when path is null); the profile turns with the path.
        public static Body[] Extrude(Face face, Vector3 direction, Wire path, SweepOptions options)
        {
            Matrix4 fm = face.Body.Transform.Matrix;
            Vector3[] profile = new Vector3[face.Boundary.Length];
            for (int i = 0; i < profile.Length; i++)
            {
                profile[i] = fm.MultiplyPoint(face.Boundary[i]);
            }
            List<Vector3> track = new List<Vector3>();
            if (path != null)
            {
                Matrix4 pm = path.Body.Transform.Matrix;
                foreach (Vector3 p in path.Points())
                {
                    track.Add(pm.MultiplyPoint(p));
                }
            }
            else
            {
                track.Add(Vector3.ZeroVector);
                track.Add(direction);
            }

            Body body = new Body();
            Vector3[] current = profile;
            AddPoints(body, current);
            for (int k = 1; k < track.Count; k++)
            {
                Vector3 from = Tangent(track, k - 1);
                Vector3 to = Tangent(track, k);
                Vector3[] next = new Vector3[current.Length];
                for (int i = 0; i < current.Length; i++)
                {
                    next[i] = track[k] + Turn(current[i] - track[k - 1], from, to);
                }
                current = next;
                AddPoints(body, current);
            }
            // Only the two end faces are added, and only with MakeSolid. The host SDK's sweep also
            // gives the body its side faces, which here exist only as extent points.
            if (options != null && options.MakeSolid)
            {
                body._faces.Add(new Face(body, profile));
                body._faces.Add(new Face(body, current));
            }
            return new[] { body };
        }

        // This body less the tool, worked out on their boxes in the parent frame: a tool that spans
        // this body across two axes trims it along the third (or splits it in two, or leaves nothing).
        public Body[] Cut2(Body tool)
        {
            BoundingBox a, b;
            if (!TryGetBox(false, out a))
            {
                return new Body[0];
            }
            if (!tool.TryGetBox(false, out b))
            {
                return new[] { Copy() };
            }
            int open = -1;
            int covered = 0;
            for (int i = 0; i < 3; i++)
            {
                if (b.min[i] <= a.min[i] && b.max[i] >= a.max[i])
                {
                    covered++;
                }
                else
                {
                    open = i;
                }
            }
            if (covered == 3)
            {
                return new Body[0];
            }
            // The host SDK subtracts the tool's real shape. Here, any tool that does not span two
            // axes of this body's box leaves an uncut copy, however far the two overlap.
            if (covered < 2 || b.max[open] <= a.min[open] || b.min[open] >= a.max[open])
            {
                return new[] { Copy() };
            }
            List<Body> pieces = new List<Body>();
            if (b.min[open] > a.min[open])
            {
                pieces.Add(Slab(open, a.min[open], b.min[open], a));
            }
            if (b.max[open] < a.max[open])
            {
                pieces.Add(Slab(open, b.max[open], a.max[open], a));
            }
            return pieces.ToArray();
        }

        // This body and the other as one body, in the parent frame.
        public Body[] Join(Body other, bool keepOriginals)
        {
            Body body = Copy();
            Matrix4 m = other.Transform.Matrix;
            foreach (Extent e in other._extents)
            {
                body._extents.Add(e.Moved(m));
            }
            foreach (Face f in other._faces)
            {
                body._faces.Add(new Face(body, Moved(f.Boundary, m)));
            }
            foreach (Wire w in other._wires)
            {
                body._wires.Add(MovedWire(body, w, m));
            }
            if (!keepOriginals)
            {
                Remove(this);
                Remove(other);
            }
            return new[] { body };
        }

        // The body as a library file element (see GraphicComponentLibrary).
        internal XElement ToXml()
        {
            XElement element = new XElement("Body",
                new XAttribute("name", Name ?? string.Empty),
                new XAttribute("color", _color.ToArgb()),
                new XAttribute("matrix", GraphicComponentLibrary.WriteMatrix(Transform.Matrix)));
            foreach (Extent e in _extents)
            {
                element.Add(new XElement("Extent",
                    new XAttribute("center", GraphicComponentLibrary.WritePoints(new[] { e.Center })),
                    new XAttribute("normal", GraphicComponentLibrary.WritePoints(new[] { e.Normal })),
                    new XAttribute("radius", GraphicComponentLibrary.Number(e.Radius))));
            }
            foreach (Face f in _faces)
            {
                element.Add(new XElement("Face", new XAttribute("points", GraphicComponentLibrary.WritePoints(f.Boundary))));
            }
            foreach (Wire w in _wires)
            {
                XElement wireElement = new XElement("Wire");
                foreach (Edge edge in w.GetEdges())
                {
                    wireElement.Add(new XElement("Edge", new XAttribute("points", GraphicComponentLibrary.WritePoints(edge.Points))));
                }
                element.Add(wireElement);
            }
            return element;
        }

        internal static Body FromXml(XElement element)
        {
            Body body = new Body();
            body.Name = (string)element.Attribute("name");
            body._color = Color.FromArgb((int)element.Attribute("color"));
            body.Transform.Matrix = GraphicComponentLibrary.ReadMatrix((string)element.Attribute("matrix"));
            foreach (XElement e in element.Elements("Extent"))
            {
                Vector3 center = GraphicComponentLibrary.ReadPoints((string)e.Attribute("center"))[0];
                Vector3 normal = GraphicComponentLibrary.ReadPoints((string)e.Attribute("normal"))[0];
                body._extents.Add(Extent.Disc(center, normal, GraphicComponentLibrary.ReadNumber((string)e.Attribute("radius"))));
            }
            foreach (XElement f in element.Elements("Face"))
            {
                body._faces.Add(new Face(body, GraphicComponentLibrary.ReadPoints((string)f.Attribute("points"))));
            }
            foreach (XElement w in element.Elements("Wire"))
            {
                List<Vector3[]> edges = new List<Vector3[]>();
                foreach (XElement edge in w.Elements("Edge"))
                {
                    edges.Add(GraphicComponentLibrary.ReadPoints((string)edge.Attribute("points")));
                }
                body._wires.Add(new Wire(body, edges));
            }
            return body;
        }

        private Matrix4 ParentGlobal()
        {
            GraphicComponent parent = Parent as GraphicComponent;
            return parent != null ? parent.Transform.GlobalMatrix : Matrix4.Identity;
        }

        private static void Remove(Body body)
        {
            Part part = body.Parent as Part;
            if (part != null)
            {
                part.Bodies.Remove(body);
            }
        }

        private static Body FromFaces(IEnumerable<Vector3[]> boundaries)
        {
            Body body = new Body();
            foreach (Vector3[] boundary in boundaries)
            {
                body._faces.Add(new Face(body, boundary));
                AddPoints(body, boundary);
            }
            return body;
        }

        private static Body FromWire(IEnumerable<Vector3[]> edges)
        {
            Body body = new Body();
            Wire wire = new Wire(body, edges);
            body._wires.Add(wire);
            AddPoints(body, wire.Points());
            return body;
        }

        private static void AddPoints(Body body, IEnumerable<Vector3> points)
        {
            foreach (Vector3 p in points)
            {
                body._extents.Add(Extent.Point(p));
            }
        }

        // A copy of this body with its shape moved into the parent frame (identity transform).
        private Body Copy()
        {
            Matrix4 m = Transform.Matrix;
            Body body = new Body();
            body.Name = Name;
            body._color = _color;
            foreach (Extent e in _extents)
            {
                body._extents.Add(e.Moved(m));
            }
            foreach (Face f in _faces)
            {
                body._faces.Add(new Face(body, Moved(f.Boundary, m)));
            }
            foreach (Wire w in _wires)
            {
                body._wires.Add(MovedWire(body, w, m));
            }
            return body;
        }

        // The part of this body (whose parent-frame box is box) between lo and hi along axis.
        private Body Slab(int axis, double lo, double hi, BoundingBox box)
        {
            Matrix4 m = Transform.Matrix;
            Body body = new Body();
            body.Name = Name;
            body._color = _color;
            foreach (Face f in _faces)
            {
                Vector3[] clipped = Clip(Clip(Moved(f.Boundary, m), axis, lo, true), axis, hi, false);
                if (clipped.Length >= 3)
                {
                    body._faces.Add(new Face(body, clipped));
                    AddPoints(body, clipped);
                }
            }
            if (_faces.Count == 0)
            {
                Vector3 min = box.min;
                Vector3 max = box.max;
                min[axis] = lo;
                max[axis] = hi;
                for (int i = 0; i < 8; i++)
                {
                    body._extents.Add(Extent.Point(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
                }
            }
            return body;
        }

        // The closed polygon cut to the side of the plane coordinate[axis] = value (above or below).
        private static Vector3[] Clip(Vector3[] polygon, int axis, double value, bool keepAbove)
        {
            List<Vector3> result = new List<Vector3>();
            for (int i = 0; i < polygon.Length; i++)
            {
                Vector3 p = polygon[i];
                Vector3 q = polygon[(i + 1) % polygon.Length];
                double dp = keepAbove ? p[axis] - value : value - p[axis];
                double dq = keepAbove ? q[axis] - value : value - q[axis];
                if (dp >= 0)
                {
                    result.Add(p);
                }
                if ((dp >= 0) != (dq >= 0))
                {
                    result.Add(p + (q - p) * (dp / (dp - dq)));
                }
            }
            return result.ToArray();
        }

        private static Vector3[] Moved(Vector3[] points, Matrix4 m)
        {
            Vector3[] moved = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                moved[i] = m.MultiplyPoint(points[i]);
            }
            return moved;
        }

        private static Wire MovedWire(Body body, Wire wire, Matrix4 m)
        {
            List<Vector3[]> edges = new List<Vector3[]>();
            foreach (Edge edge in wire.GetEdges())
            {
                edges.Add(Moved(edge.Points, m));
            }
            return new Wire(body, edges);
        }

        private static Vector3 Tangent(List<Vector3> track, int k)
        {
            Vector3 t = track[System.Math.Min(k + 1, track.Count - 1)] - track[System.Math.Max(k - 1, 0)];
            double length = t.Length();
            return length > 0 ? t / length : Vector3.ZVector;
        }

        // v turned by the rotation that takes unit vector from onto unit vector to.
        private static Vector3 Turn(Vector3 v, Vector3 from, Vector3 to)
        {
            Vector3 k = from.Cross(to);
            double s = k.Length();
            double c = from.Dot(to);
            if (s < 1e-12)
            {
                if (c > 0)
                {
                    return v;
                }
                Vector3 p = from.Cross(System.Math.Abs(from.x) < 0.9 ? Vector3.XVector : Vector3.YVector);
                p = p / p.Length();
                return 2 * p * p.Dot(v) - v;
            }
            k = k / s;
            return v * c + k.Cross(v) * s + k * (k.Dot(v) * (1 - c));
        }
    }
}
