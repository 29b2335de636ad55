using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Draws the lines of its data source over ticked x and y axes. Key nodes are drawn as filled
    /// squares and the selected point of the lines as a circle; a click picks the point nearest to
    /// it in x (when CanChangeIndex) and raises SelectedIndexChanged.
    /// </summary>
    public class LineGraphView : Control
    {
        private const int kMarginLeft = 40;
        private const int kMarginRight = 10;
        private const int kMarginTop = 18;
        private const int kMarginBottom = 30;

        private readonly List<Line> _lines = new List<Line>();
        private double[] _xTicks = new double[0];
        private double[] _yTicks = new double[0];
        private string _xUnit = string.Empty;
        private string _yUnit = string.Empty;
        private int _selectedIndex = -1;

        public LineGraphView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            CanChangeIndex = true;
        }

        public IGraphicViewDataSource dataSource { get; set; }

        /// <summary>Raised whenever SelectedIndex is set or a click selects a point.</summary>
        public Action SelectedIndexChanged { get; set; }

        /// <summary>Whether a click may change the selected point; ReloadData allows it again.</summary>
        public bool CanChangeIndex { get; set; }

        /// <summary>Index of the selected point in the lines' value arrays; -1 for none.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                Invalidate();
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged();
            }
        }

        /// <summary>Reads axes and lines again from the data source and redraws.</summary>
        public void ReloadData()
        {
            _lines.Clear();
            CanChangeIndex = true;
            if (dataSource != null)
            {
                dataSource.AxisUnits(this, out _xUnit, out _yUnit);
                string xAxis, yAxis;
                dataSource.AxisInfo(this, out xAxis, out yAxis);
                _xTicks = ParseTicks(xAxis);
                _yTicks = ParseTicks(yAxis);
                int count = dataSource.NumberOfLines(this);
                for (int i = 0; i < count; i++)
                {
                    Line line = new Line();
                    dataSource.LineInfo(this, i, out line.Desc, out line.Pen, out line.Names, out line.X, out line.Y, out line.KeyNodes);
                    if (line.X != null && line.Y != null)
                        _lines.Add(line);
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle plot = PlotArea;
            if (plot.Width <= 0 || plot.Height <= 0)
                return;
            g.DrawRectangle(Pens.Gray, plot);

            double xMin, xMax, yMin, yMax;
            GetRange(out xMin, out xMax, out yMin, out yMax);
            foreach (double tick in _xTicks)
            {
                float x = ToScreenX(tick, xMin, xMax, plot);
                g.DrawLine(Pens.LightGray, x, plot.Top, x, plot.Bottom);
                DrawCentred(g, tick.ToString(CultureInfo.InvariantCulture), x, plot.Bottom + 2);
            }
            foreach (double tick in _yTicks)
            {
                float y = ToScreenY(tick, yMin, yMax, plot);
                g.DrawLine(Pens.LightGray, plot.Left, y, plot.Right, y);
                string text = tick.ToString(CultureInfo.InvariantCulture);
                SizeF size = g.MeasureString(text, Font);
                g.DrawString(text, Font, Brushes.Black, plot.Left - size.Width - 2, y - size.Height / 2);
            }
            DrawCentred(g, _xUnit, plot.Right - 10, plot.Bottom + 14);
            g.DrawString(_yUnit, Font, Brushes.Black, 2, 2);

            float legendX = kMarginLeft + 30;
            foreach (Line line in _lines)
            {
                Pen pen = line.Pen ?? Pens.Black;
                PointF[] points = new PointF[System.Math.Min(line.X.Length, line.Y.Length)];
                for (int i = 0; i < points.Length; i++)
                    points[i] = new PointF(ToScreenX(line.X[i], xMin, xMax, plot), ToScreenY(line.Y[i], yMin, yMax, plot));
                if (points.Length > 1)
                    g.DrawLines(pen, points);
                for (int i = 0; i < points.Length; i++)
                {
                    if (line.KeyNodes != null && i < line.KeyNodes.Length && line.KeyNodes[i])
                        g.FillRectangle(new SolidBrush(pen.Color), points[i].X - 3, points[i].Y - 3, 6, 6);
                    if (i == _selectedIndex)
                    {
                        g.DrawEllipse(pen, points[i].X - 5, points[i].Y - 5, 10, 10);
                        if (line.Names != null && i < line.Names.Length)
                            g.DrawString(line.Names[i], Font, Brushes.Black, points[i].X + 6, points[i].Y - 16);
                    }
                }
                if (!string.IsNullOrEmpty(line.Desc))
                {
                    g.DrawLine(pen, legendX, 9, legendX + 16, 9);
                    g.DrawString(line.Desc, Font, Brushes.Black, legendX + 18, 2);
                    legendX += 24 + g.MeasureString(line.Desc, Font).Width;
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!CanChangeIndex || _lines.Count == 0)
                return;
            double xMin, xMax, yMin, yMax;
            GetRange(out xMin, out xMax, out yMin, out yMax);
            double[] xs = _lines[0].X;
            int nearest = -1;
            double best = double.MaxValue;
            for (int i = 0; i < xs.Length; i++)
            {
                double d = System.Math.Abs(ToScreenX(xs[i], xMin, xMax, PlotArea) - e.X);
                if (d < best)
                {
                    best = d;
                    nearest = i;
                }
            }
            if (nearest >= 0)
                SelectedIndex = nearest;
        }

        private Rectangle PlotArea
        {
            get { return new Rectangle(kMarginLeft, kMarginTop, Width - kMarginLeft - kMarginRight, Height - kMarginTop - kMarginBottom); }
        }

        // The axis ranges: the ticks, widened to every drawn value.
        private void GetRange(out double xMin, out double xMax, out double yMin, out double yMax)
        {
            xMin = yMin = double.MaxValue;
            xMax = yMax = double.MinValue;
            Widen(_xTicks, ref xMin, ref xMax);
            Widen(_yTicks, ref yMin, ref yMax);
            foreach (Line line in _lines)
            {
                Widen(line.X, ref xMin, ref xMax);
                Widen(line.Y, ref yMin, ref yMax);
            }
            if (xMin > xMax)
            {
                xMin = 0;
                xMax = 1;
            }
            if (yMin > yMax)
            {
                yMin = 0;
                yMax = 1;
            }
        }

        private static void Widen(double[] values, ref double min, ref double max)
        {
            foreach (double v in values)
            {
                min = System.Math.Min(min, v);
                max = System.Math.Max(max, v);
            }
        }

        private static float ToScreenX(double x, double min, double max, Rectangle plot)
        {
            return max > min ? (float)(plot.Left + (x - min) / (max - min) * plot.Width) : plot.Left + plot.Width / 2f;
        }

        private static float ToScreenY(double y, double min, double max, Rectangle plot)
        {
            return max > min ? (float)(plot.Bottom - (y - min) / (max - min) * plot.Height) : plot.Top + plot.Height / 2f;
        }

        private void DrawCentred(Graphics g, string text, float x, float y)
        {
            SizeF size = g.MeasureString(text, Font);
            g.DrawString(text, Font, Brushes.Black, x - size.Width / 2, y);
        }

        private static double[] ParseTicks(string axis)
        {
            List<double> ticks = new List<double>();
            if (axis != null)
            {
                foreach (string part in axis.Split(','))
                {
                    double value;
                    if (double.TryParse(part.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        ticks.Add(value);
                }
            }
            return ticks.ToArray();
        }

        private class Line
        {
            public string Desc;
            public Pen Pen;
            public string[] Names;
            public double[] X;
            public double[] Y;
            public bool[] KeyNodes;
        }
    }
}
