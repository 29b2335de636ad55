// Stand-in for the host program's SDK: the station's temporary graphics, a list of what was drawn.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class TemporaryGraphicCollection : IEnumerable<TemporaryGraphic>
    {
        private readonly List<TemporaryGraphic> _items = new List<TemporaryGraphic>();

        public int Count
        {
            get { return _items.Count; }
        }

        // Number of Update calls, the point where the host would redraw.
        public int UpdateCount { get; private set; }

        public TemporaryGraphic DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            return Add("Line", Matrix4.Identity, new[] { start, end }, new[] { width }, color);
        }

        public TemporaryGraphic DrawArrow(Vector3 end, Vector3 start, double tipLength, double width, Color color)
        {
            return Add("Arrow", Matrix4.Identity, new[] { end, start }, new[] { tipLength, width }, color);
        }

        public TemporaryGraphic DrawCircle(Matrix4 center, double radius, double width, Color color)
        {
            return Add("Circle", center, new Vector3[0], new[] { radius, width }, color);
        }

        public TemporaryGraphic DrawArc(Matrix4 center, double radius, double startAngle, double endAngle, double width, Color color)
        {
            return Add("Arc", center, new Vector3[0], new[] { radius, startAngle, endAngle, width }, color);
        }

        public TemporaryGraphic DrawSphere(Vector3 center, double radius, Color color)
        {
            return Add("Sphere", Matrix4.Identity, new[] { center }, new[] { radius }, color);
        }

        public TemporaryGraphic DrawPointCloud(Matrix4 origin, Vector3[] points, Color color, double pointSize)
        {
            return Add("PointCloud", origin, (Vector3[])points.Clone(), new[] { pointSize }, color);
        }

        public TemporaryGraphic DrawBox(Matrix4 corner, Vector3 size, Color color)
        {
            return Add("Box", corner, new[] { size }, new double[0], color);
        }

        public TemporaryGraphic DrawCylinder(Matrix4 baseFrame, double radius, double height, Color color)
        {
            return Add("Cylinder", baseFrame, new Vector3[0], new[] { radius, height }, color);
        }

        public TemporaryGraphic DrawCone(Matrix4 baseFrame, double radius, double height, Color color)
        {
            return Add("Cone", baseFrame, new Vector3[0], new[] { radius, height }, color);
        }

        public bool Remove(TemporaryGraphic graphic)
        {
            if (!_items.Remove(graphic))
            {
                return false;
            }
            graphic.Detach();
            return true;
        }

        public void RemoveAll()
        {
            foreach (TemporaryGraphic graphic in _items)
            {
                graphic.Detach();
            }
            _items.Clear();
        }

        public void Update()
        {
            UpdateCount++;
        }

        public IEnumerator<TemporaryGraphic> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private TemporaryGraphic Add(string kind, Matrix4 matrix, Vector3[] points, double[] sizes, Color color)
        {
            TemporaryGraphic graphic = new TemporaryGraphic(this, kind, matrix, points, sizes, color);
            _items.Add(graphic);
            return graphic;
        }
    }
}
