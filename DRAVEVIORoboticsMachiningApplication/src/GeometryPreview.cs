using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Temporary graphics that mark geometry in the active station: curves, edges, start points
    /// and running directions. Clear (or Dispose) removes what this preview drew.
    /// </summary>
    public class GeometryPreview : IDisposable
    {
        // Line width of drawn curves and edges (pixels).
        private const double LineWidth = 2.0;
        // Arrow and sphere sizes as fractions of the curve's length.
        private const double ArrowLengthRatio = 0.1;
        private const double SphereRadiusRatio = 0.02;

        private readonly List<TemporaryGraphic> _graphics = new List<TemporaryGraphic>();

        public void Clear()
        {
            foreach (TemporaryGraphic graphic in _graphics)
            {
                graphic.Delete();
            }
            _graphics.Clear();
        }

        /// <summary>
        /// Draws every feature curve of the group.
        /// </summary>
        public void DrawFeatureCurves(GeometryGroup group)
        {
            foreach (FeatureCurve curve in group.Entity.GeomCurves)
            {
                foreach (WireFace wf in curve.WireFaces)
                {
                    DrawPolyline(FeatureCurve.GlobalPoints(wf.Wire), Color.Yellow);
                }
            }
        }

        /// <summary>
        /// Draws an arrow at each wire's start pointing the way the wire runs.
        /// </summary>
        public void DrawArrowOnStart(Wire[] wires, Color color)
        {
            foreach (Wire wire in wires)
            {
                List<Vector3> points = FeatureCurve.GlobalPoints(wire);
                double length = 0;
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    length += points[i].Distance(points[i + 1]);
                }
                for (int i = 1; i < points.Count; i++)
                {
                    Vector3 direction = points[i] - points[0];
                    if (direction.Length() > 0)
                    {
                        double arrow = length * ArrowLengthRatio;
                        Vector3 end = points[0] + direction * (arrow / direction.Length());
                        Draw(t => t.DrawArrow(end, points[0], arrow * 0.3, LineWidth, color));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the edges.
        /// </summary>
        public void DrawEdgePreview(Edge[] edges, Color color)
        {
            foreach (Edge edge in edges)
            {
                Matrix4 m = edge.Wire.Body.Transform.GlobalMatrix;
                List<Vector3> points = new List<Vector3>();
                foreach (Vector3 p in edge.Points)
                {
                    points.Add(m.MultiplyPoint(p));
                }
                DrawPolyline(points, color);
            }
        }

        /// <summary>
        /// Draws a sphere on each curve at the fraction per (0..1) of its length: where the curve
        /// would start.
        /// </summary>
        public void DrawSphereOnStart(FeatureCurve[] curves, double per, Color color)
        {
            foreach (FeatureCurve curve in curves)
            {
                Vector3 point;
                if (curve.TryGetPointAt(per, out point))
                {
                    double radius = curve.Length() * SphereRadiusRatio;
                    Draw(t => t.DrawSphere(point, radius, color));
                }
            }
        }

        public void Dispose()
        {
            Clear();
        }

        private void DrawPolyline(List<Vector3> points, Color color)
        {
            for (int i = 0; i + 1 < points.Count; i++)
            {
                Vector3 start = points[i];
                Vector3 end = points[i + 1];
                Draw(t => t.DrawLine(start, end, LineWidth, color));
            }
        }

        // Draws in the active station's temporary graphics; nothing without a station.
        private void Draw(Func<TemporaryGraphicCollection, TemporaryGraphic> draw)
        {
            Station station = Station.ActiveStation;
            if (station != null)
            {
                _graphics.Add(draw(station.TemporaryGraphics));
            }
        }
    }
}
