// Stand-in for the host program's SDK: one temporary graphic, kept as data (nothing is drawn in 3D); the code finds it in Stations.Forms.
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class TemporaryGraphic
    {
        private TemporaryGraphicCollection _owner;

        internal TemporaryGraphic(TemporaryGraphicCollection owner, string kind, Matrix4 matrix, Vector3[] points, double[] sizes, Color color)
        {
            _owner = owner;
            Kind = kind;
            Matrix = matrix;
            Points = points;
            Sizes = sizes;
            Color = color;
            Visible = true;
        }

        // What was drawn: "Line", "Arrow", "Circle", "Arc", "Sphere", "PointCloud", "Box", "Cylinder" or "Cone".
        public string Kind { get; private set; }

        // Points as given to the Draw call (in the frame of Matrix for frame-based shapes and point clouds).
        public Vector3[] Points { get; private set; }

        // Sizes as given to the Draw call, in call order (radius, width, angles, height...).
        public double[] Sizes { get; private set; }

        public Color Color { get; private set; }

        public Matrix4 Matrix { get; set; }

        public bool Visible { get; set; }

        // The object the graphic follows after Attach, or null.
        public ProjectObject AttachedTo { get; private set; }

        public bool IsDeleted { get; private set; }

        public void Attach(ProjectObject parent)
        {
            AttachedTo = parent;
        }

        public void Delete()
        {
            if (_owner != null)
            {
                TemporaryGraphicCollection owner = _owner;
                _owner = null;
                owner.Remove(this);
            }
            IsDeleted = true;
        }

        internal void Detach()
        {
            _owner = null;
            IsDeleted = true;
        }
    }
}
