// Stand-in for the host program's SDK: a part, a graphic component made of bodies.
using System.Drawing;
using System.IO;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Part : GraphicComponent
    {
        private Color _color = Color.Gray;
        private double _opacity = 1.0;

        public Part()
        {
            Bodies = new ProjectObjectCollection<Body>(this);
            Detectable = true;
        }

        public Part(bool visible)
            : this()
        {
            Visible = visible;
        }

        public ProjectObjectCollection<Body> Bodies { get; private set; }

        // Setting the part's colour colours every body it holds.
        public override Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                foreach (Body body in Bodies)
                {
                    body.Color = value;
                }
                NotifyChanged();
            }
        }

        // 1 opaque, 0 fully transparent.
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                _opacity = System.Math.Max(0.0, System.Math.Min(1.0, value));
                NotifyChanged();
            }
        }

        // False: the collision check leaves the part out.
        public override bool Detectable { get; set; }

        // Geometry files are not read: the file must exist and gives an empty part named after it.
        public static Part Load(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Geometry file not found.", path);
            }
            Part part = new Part();
            part.Name = Path.GetFileNameWithoutExtension(path);
            return part;
        }

        // The copy holds copies of the bodies too.
        public override GraphicComponent CopyInstance()
        {
            Part copy = (Part)base.CopyInstance();
            copy._color = _color;
            copy._opacity = _opacity;
            foreach (Body body in Bodies)
            {
                copy.Bodies.Add(Body.FromXml(body.ToXml()));
            }
            return copy;
        }

        public override BoundingBox GetBoundingBox(bool globalReference)
        {
            BoundingBox box;
            return TryGetBox(globalReference, out box) ? box : base.GetBoundingBox(globalReference);
        }

        // The box around all bodies, in the part's frame or (global) in the world frame; false when it has none.
        internal bool TryGetBox(bool global, out BoundingBox box)
        {
            bool any = false;
            box = new BoundingBox();
            foreach (Body body in Bodies)
            {
                BoundingBox b;
                if (!body.TryGetBox(global, out b))
                {
                    continue;
                }
                box = any ? Union(box, b) : b;
                any = true;
            }
            return any;
        }

        internal static BoundingBox Union(BoundingBox a, BoundingBox b)
        {
            return new BoundingBox(
                new Vector3(System.Math.Min(a.min.x, b.min.x), System.Math.Min(a.min.y, b.min.y), System.Math.Min(a.min.z, b.min.z)),
                new Vector3(System.Math.Max(a.max.x, b.max.x), System.Math.Max(a.max.y, b.max.y), System.Math.Max(a.max.z, b.max.z)));
        }
    }
}
