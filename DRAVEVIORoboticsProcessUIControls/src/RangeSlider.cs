using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A horizontal slider with two thumbs choosing a range [MinValue, MaxValue] within
    /// [MinLimit, MaxLimit]. The thumbs stay at least MinGap apart, values are rounded to
    /// Precision decimals, and with Symetry the range stays centred in the limits. Dragging
    /// updates the values before the control's MouseMove event is raised.
    /// </summary>
    public class RangeSlider : Control
    {
        private const int kThumbWidth = 7;

        private double _minLimit = 0;
        private double _maxLimit = 100;
        private double _minValue = 0;
        private double _maxValue = 100;
        private double _minGap = 0;
        private int _precision = 2;
        private bool _symetry;
        private Color _blockColor = SystemColors.Highlight;

        private enum Thumb { None, Min, Max }
        private Thumb _dragged = Thumb.None;

        public RangeSlider()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor, true);
            this.Size = new Size(250, 19);
        }

        public double MinLimit
        {
            get { return _minLimit; }
            set
            {
                _minLimit = value;
                Reclamp();
            }
        }

        public double MaxLimit
        {
            get { return _maxLimit; }
            set
            {
                _maxLimit = value;
                Reclamp();
            }
        }

        /// <summary>The low end of the range, kept in [MinLimit, MaxValue - MinGap].</summary>
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                SetMin(value);
                Invalidate();
            }
        }

        /// <summary>The high end of the range, kept in [MinValue + MinGap, MaxLimit].</summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetMax(value);
                Invalidate();
            }
        }

        /// <summary>The smallest distance between MinValue and MaxValue.</summary>
        public double MinGap
        {
            get { return _minGap; }
            set
            {
                _minGap = System.Math.Max(0, value);
                Reclamp();
            }
        }

        /// <summary>The number of decimals the values are rounded to.</summary>
        public int Precision
        {
            get { return _precision; }
            set
            {
                _precision = System.Math.Max(0, System.Math.Min(15, value));
                Reclamp();
            }
        }

        /// <summary>
        /// Symmetric range: moving one end moves the other one to the same distance from the
        /// opposite limit.
        /// </summary>
        public bool Symetry
        {
            get { return _symetry; }
            set
            {
                _symetry = value;
                if (_symetry)
                    SetMin(_minValue);
                Invalidate();
            }
        }

        /// <summary>The colour of the block between the two thumbs.</summary>
        public Color BlockColor
        {
            get { return _blockColor; }
            set
            {
                _blockColor = value;
                Invalidate();
            }
        }

        // While the limits are set one by one they may cross; the lower one wins.
        private double Low
        {
            get { return _minLimit; }
        }

        private double High
        {
            get { return System.Math.Max(_minLimit, _maxLimit); }
        }

        private double Round(double value)
        {
            return System.Math.Round(value, _precision);
        }

        private static double Clamp(double value, double low, double high)
        {
            if (high < low)
                high = low;
            return System.Math.Max(low, System.Math.Min(high, value));
        }

        private void SetMin(double value)
        {
            if (double.IsNaN(value))
                return;
            if (_symetry)
            {
                // The range is centred: MinValue can go up to the centre less half the gap.
                double centre = (Low + High) / 2;
                _minValue = Round(Clamp(value, Low, centre - _minGap / 2));
                _maxValue = Round(Low + High - _minValue);
            }
            else
            {
                _minValue = Round(Clamp(value, Low, System.Math.Min(High, _maxValue) - _minGap));
            }
        }

        private void SetMax(double value)
        {
            if (double.IsNaN(value))
                return;
            if (_symetry)
            {
                double centre = (Low + High) / 2;
                _maxValue = Round(Clamp(value, centre + _minGap / 2, High));
                _minValue = Round(Low + High - _maxValue);
            }
            else
            {
                _maxValue = Round(Clamp(value, System.Math.Max(Low, _minValue) + _minGap, High));
            }
        }

        private void Reclamp()
        {
            // The high end first, so a lowered limit makes room before the low end is checked.
            double min = _minValue;
            _maxValue = Round(Clamp(_maxValue, Low, High));
            _minValue = Round(Clamp(min, Low, High));
            if (_symetry)
            {
                SetMin(_minValue);
            }
            else if (_maxValue - _minValue < _minGap)
            {
                _maxValue = Round(Clamp(_minValue + _minGap, Low, High));
                _minValue = Round(Clamp(_maxValue - _minGap, Low, High));
            }
            Invalidate();
        }

        #region Geometry

        private int ValueToX(double value)
        {
            int usable = System.Math.Max(1, Width - 2 * kThumbWidth);
            double span = High - Low;
            double t = span > 0 ? (value - Low) / span : 0;
            t = System.Math.Max(0, System.Math.Min(1, t));
            return kThumbWidth + (int)System.Math.Round(t * usable);
        }

        private double XToValue(int x)
        {
            int usable = System.Math.Max(1, Width - 2 * kThumbWidth);
            double t = (double)(x - kThumbWidth) / usable;
            t = System.Math.Max(0, System.Math.Min(1, t));
            return Low + t * (High - Low);
        }

        // The min thumb stands left of its value, the max thumb right of it, so they never cover
        // each other.
        private Rectangle MinThumb
        {
            get { return new Rectangle(ValueToX(_minValue) - kThumbWidth, 0, kThumbWidth, Height); }
        }

        private Rectangle MaxThumb
        {
            get { return new Rectangle(ValueToX(_maxValue), 0, kThumbWidth, Height); }
        }

        #endregion

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (MinThumb.Contains(e.Location))
                    _dragged = Thumb.Min;
                else if (MaxThumb.Contains(e.Location))
                    _dragged = Thumb.Max;
                else
                {
                    // A click on the track moves the nearer end there.
                    int minX = ValueToX(_minValue);
                    int maxX = ValueToX(_maxValue);
                    _dragged = System.Math.Abs(e.X - minX) <= System.Math.Abs(e.X - maxX) ? Thumb.Min : Thumb.Max;
                    MoveDragged(e.X);
                }
                Capture = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The values are updated before MouseMove handlers read them.
            if (_dragged != Thumb.None && (e.Button & MouseButtons.Left) != 0)
                MoveDragged(e.X);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _dragged = Thumb.None;
            Capture = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            if (!Capture)
                _dragged = Thumb.None;
            base.OnMouseCaptureChanged(e);
        }

        private void MoveDragged(int x)
        {
            if (_dragged == Thumb.Min)
                SetMin(XToValue(x));
            else if (_dragged == Thumb.Max)
                SetMax(XToValue(x));
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Color frame = Enabled ? SystemColors.ControlDarkDark : SystemColors.ControlDark;
            int mid = Height / 2;
            using (Pen pen = new Pen(frame))
            {
                // The track line from limit to limit.
                g.DrawLine(pen, kThumbWidth, mid, Width - kThumbWidth - 1, mid);

                // The block between the thumbs.
                int minX = ValueToX(_minValue);
                int maxX = ValueToX(_maxValue);
                Rectangle block = new Rectangle(minX, Height / 4, System.Math.Max(0, maxX - minX), System.Math.Max(1, Height / 2));
                using (Brush brush = new SolidBrush(_blockColor))
                    g.FillRectangle(brush, block);
                g.DrawRectangle(pen, block.Left, block.Top, block.Width, block.Height - 1);

                foreach (Rectangle thumb in new[] { MinThumb, MaxThumb })
                {
                    Rectangle r = new Rectangle(thumb.Left, thumb.Top, thumb.Width - 1, thumb.Height - 1);
                    ControlPaint.DrawButton(g, thumb, Enabled ? ButtonState.Normal : ButtonState.Inactive);
                    g.DrawRectangle(pen, r);
                }
            }
        }
    }
}
