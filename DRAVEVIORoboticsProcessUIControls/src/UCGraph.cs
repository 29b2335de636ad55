using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A line chart: named, coloured polylines over x/y axes whose ticks are given as AxisScale
    /// arrays, with a legend of the line names. Each axis spans its ticks and all data.
    /// </summary>
    public class UCGraph : UserControl
    {
        private const int kMargin = 8;
        private const int kTickLength = 4;

        private class Line
        {
            public string Name;
            public Color Color;
            public double[] X;
            public double[] Y;
        }

        private readonly List<Line> _lines = new List<Line>();
        private AxisScale[] _xAxis = new AxisScale[0];
        private AxisScale[] _yAxis = new AxisScale[0];

        public UCGraph()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.BackColor = SystemColors.Window;
            this.Size = new Size(400, 200);
        }

        /// <summary>The ticks of the x axis.</summary>
        public AxisScale[] XAxis
        {
            get { return _xAxis; }
            set
            {
                _xAxis = value ?? new AxisScale[0];
                Invalidate();
            }
        }

        /// <summary>The ticks of the y axis.</summary>
        public AxisScale[] YAxis
        {
            get { return _yAxis; }
            set
            {
                _yAxis = value ?? new AxisScale[0];
                Invalidate();
            }
        }

        /// <summary>
        /// Adds a line through the points (x[i], y[i]); the shorter array sets the point count.
        /// </summary>
        public void AddLine(string name, Color color, double[] x, double[] y)
        {
            if (x == null)
                throw new ArgumentNullException("x");
            if (y == null)
                throw new ArgumentNullException("y");
            Line line = new Line();
            line.Name = name;
            line.Color = color;
            line.X = (double[])x.Clone();
            line.Y = (double[])y.Clone();
            _lines.Add(line);
            Invalidate();
        }

        private static void Range(AxisScale[] ticks, IEnumerable<double[]> data, out double min, out double max)
        {
            min = double.PositiveInfinity;
            max = double.NegativeInfinity;
            foreach (AxisScale tick in ticks)
            {
                if (tick == null)
                    continue;
                min = System.Math.Min(min, tick.Value);
                max = System.Math.Max(max, tick.Value);
            }
            foreach (double[] values in data)
            {
                foreach (double v in values)
                {
                    if (double.IsNaN(v) || double.IsInfinity(v))
                        continue;
                    min = System.Math.Min(min, v);
                    max = System.Math.Max(max, v);
                }
            }
            if (double.IsInfinity(min))
            {
                min = 0;
                max = 1;
            }
            if (max - min <= 0)
            {
                min -= 0.5;
                max += 0.5;
            }
        }

        private IEnumerable<double[]> XData()
        {
            foreach (Line line in _lines)
                yield return line.X;
        }

        private IEnumerable<double[]> YData()
        {
            foreach (Line line in _lines)
                yield return line.Y;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Font font = this.Font;

            double xMin, xMax, yMin, yMax;
            Range(_xAxis, XData(), out xMin, out xMax);
            Range(_yAxis, YData(), out yMin, out yMax);

            // The plot area leaves room for the y labels on the left, the x labels below and
            // the legend on the right.
            int yLabelWidth = 0;
            foreach (AxisScale tick in _yAxis)
                if (tick != null)
                    yLabelWidth = System.Math.Max(yLabelWidth, TextRenderer.MeasureText(tick.Label ?? string.Empty, font).Width);
            int legendWidth = 0;
            foreach (Line line in _lines)
                legendWidth = System.Math.Max(legendWidth, TextRenderer.MeasureText(line.Name ?? string.Empty, font).Width + 24);
            Rectangle plot = new Rectangle(
                kMargin + yLabelWidth + kTickLength,
                kMargin,
                Width - 2 * kMargin - yLabelWidth - kTickLength - legendWidth,
                Height - 2 * kMargin - font.Height - kTickLength);
            if (plot.Width < 10 || plot.Height < 10)
                return;

            Func<double, float> toX = v => plot.Left + (float)((v - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> toY = v => plot.Bottom - (float)((v - yMin) / (yMax - yMin) * plot.Height);

            using (Pen axisPen = new Pen(SystemColors.ControlDarkDark))
            using (Pen gridPen = new Pen(SystemColors.ControlLight))
            {
                gridPen.DashStyle = DashStyle.Dot;
                foreach (AxisScale tick in _xAxis)
                {
                    if (tick == null)
                        continue;
                    float x = toX(tick.Value);
                    g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
                    g.DrawLine(axisPen, x, plot.Bottom, x, plot.Bottom + kTickLength);
                    Size size = TextRenderer.MeasureText(tick.Label ?? string.Empty, font);
                    TextRenderer.DrawText(g, tick.Label, font,
                        new Point((int)x - size.Width / 2, plot.Bottom + kTickLength), ForeColor);
                }
                foreach (AxisScale tick in _yAxis)
                {
                    if (tick == null)
                        continue;
                    float y = toY(tick.Value);
                    g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
                    g.DrawLine(axisPen, plot.Left - kTickLength, y, plot.Left, y);
                    Size size = TextRenderer.MeasureText(tick.Label ?? string.Empty, font);
                    TextRenderer.DrawText(g, tick.Label, font,
                        new Point(plot.Left - kTickLength - size.Width, (int)y - size.Height / 2), ForeColor);
                }
                g.DrawRectangle(axisPen, plot);
            }

            // The lines, clipped to the plot area.
            GraphicsState state = g.Save();
            g.SetClip(plot);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (Line line in _lines)
            {
                int n = System.Math.Min(line.X.Length, line.Y.Length);
                List<PointF> points = new List<PointF>(n);
                for (int i = 0; i < n; i++)
                {
                    if (double.IsNaN(line.X[i]) || double.IsNaN(line.Y[i]))
                        continue;
                    points.Add(new PointF(toX(line.X[i]), toY(line.Y[i])));
                }
                using (Pen pen = new Pen(line.Color, 1.5f))
                {
                    if (points.Count > 1)
                        g.DrawLines(pen, points.ToArray());
                    else if (points.Count == 1)
                        g.DrawEllipse(pen, points[0].X - 2, points[0].Y - 2, 4, 4);
                }
            }
            g.Restore(state);

            // The legend: a colour sample and the name of each line.
            int legendX = plot.Right + kMargin;
            int legendY = plot.Top;
            foreach (Line line in _lines)
            {
                int sampleY = legendY + font.Height / 2;
                using (Pen pen = new Pen(line.Color, 2f))
                    g.DrawLine(pen, legendX, sampleY, legendX + 14, sampleY);
                TextRenderer.DrawText(g, line.Name, font, new Point(legendX + 18, legendY), ForeColor);
                legendY += font.Height + 2;
            }
        }
    }
}
