using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A horizontal slider for a double value. The track spans the outer limits; the value is
    /// kept within the inner limits (and within the outer ones). Optional step buttons at both
    /// ends, a value text, and in-place editing of the value on double-click.
    /// </summary>
    public class SliderEx : Control
    {
        private const int kThumbWidth = 9;

        private double _innerMinLimit = 0;
        private double _innerMaxLimit = 100;
        private double _outerMinLimit = 0;
        private double _outerMaxLimit = 100;
        private double _value = 0;
        private double _smallDelta = 1;
        private double _largeDelta = 10;
        private double _fineTuneDelta = 1;
        private bool _fineTune;
        private bool _allowEdit = true;
        private bool _isExtAxis;
        private bool _rubberBandMode;
        private bool _showButtons = true;
        private bool _showLimits = true;
        private bool _showSliderValue = true;

        // Dragging the thumb: where the drag started and, in rubber band mode, the pending value.
        private bool _dragging;
        private int _dragStartX;
        private double _dragStartValue;
        private double _dragValue;

        // A step button held down repeats its step.
        private readonly Timer _repeatTimer;
        private double _repeatStep;

        private TextBox _editBox;

        public event EventHandler ValueChanged;

        public SliderEx()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable, true);
            this.Size = new Size(200, 18);

            _repeatTimer = new Timer();
            _repeatTimer.Interval = 80;
            _repeatTimer.Tick += RepeatTimer_Tick;

            _editBox = new TextBox();
            _editBox.Visible = false;
            _editBox.BorderStyle = BorderStyle.FixedSingle;
            _editBox.TextAlign = HorizontalAlignment.Center;
            _editBox.KeyDown += EditBox_KeyDown;
            _editBox.Leave += EditBox_Leave;
            this.Controls.Add(_editBox);
        }

        #region Limits and value

        /// <summary>The lowest value allowed.</summary>
        public double InnerMinLimit
        {
            get { return _innerMinLimit; }
            set { _innerMinLimit = value; LimitsChanged(); }
        }

        /// <summary>The highest value allowed.</summary>
        public double InnerMaxLimit
        {
            get { return _innerMaxLimit; }
            set { _innerMaxLimit = value; LimitsChanged(); }
        }

        /// <summary>The value at the left end of the track.</summary>
        public double OuterMinLimit
        {
            get { return _outerMinLimit; }
            set { _outerMinLimit = value; LimitsChanged(); }
        }

        /// <summary>The value at the right end of the track.</summary>
        public double OuterMaxLimit
        {
            get { return _outerMaxLimit; }
            set { _outerMaxLimit = value; LimitsChanged(); }
        }

        /// <summary>
        /// The value, clamped to the inner and outer limits. A change raises ValueChanged.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set { SetValue(value); }
        }

        private double LowestValue
        {
            get { return System.Math.Max(_innerMinLimit, _outerMinLimit); }
        }

        private double HighestValue
        {
            // While the limits are being set one by one they may cross; the low one wins.
            get { return System.Math.Max(LowestValue, System.Math.Min(_innerMaxLimit, _outerMaxLimit)); }
        }

        private double Clamp(double value)
        {
            return System.Math.Max(LowestValue, System.Math.Min(HighestValue, value));
        }

        private void SetValue(double value)
        {
            if (double.IsNaN(value))
                return;
            value = Clamp(value);
            if (value == _value)
                return;
            _value = value;
            Invalidate();
            OnValueChanged(EventArgs.Empty);
        }

        private void LimitsChanged()
        {
            // A value now outside the limits is moved inside them (and reported).
            SetValue(_value);
            Invalidate();
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        #endregion

        #region Behaviour settings

        /// <summary>The step of the buttons and the arrow keys.</summary>
        public double SmallDelta
        {
            get { return _smallDelta; }
            set { _smallDelta = System.Math.Abs(value); }
        }

        /// <summary>The step of a click on the track beside the thumb and of PageUp/PageDown.</summary>
        public double LargeDelta
        {
            get { return _largeDelta; }
            set { _largeDelta = System.Math.Abs(value); }
        }

        /// <summary>
        /// Fine tune: the buttons and arrow keys step by FineTuneDelta, and dragging moves the
        /// value by FineTuneDelta per pixel from where the drag started.
        /// </summary>
        public bool FineTune
        {
            get { return _fineTune; }
            set { _fineTune = value; }
        }

        public double FineTuneDelta
        {
            get { return _fineTuneDelta; }
            set { _fineTuneDelta = System.Math.Abs(value); }
        }

        /// <summary>Double-click opens a text box to type the value.</summary>
        public bool AllowEdit
        {
            get { return _allowEdit; }
            set
            {
                _allowEdit = value;
                if (!value)
                    EndEdit(false);
            }
        }

        /// <summary>The slider jogs an external axis: the value is shown with two decimals.</summary>
        public bool IsExtAxis
        {
            get { return _isExtAxis; }
            set { _isExtAxis = value; Invalidate(); }
        }

        /// <summary>
        /// Rubber band mode: while the thumb is dragged a band shows the new place, and the value
        /// changes only when the mouse button is released.
        /// </summary>
        public bool RubberBandMode
        {
            get { return _rubberBandMode; }
            set { _rubberBandMode = value; }
        }

        public bool ShowButtons
        {
            get { return _showButtons; }
            set { _showButtons = value; Invalidate(); }
        }

        /// <summary>Shows the inner limits on the track and the limit values at its ends.</summary>
        public bool ShowLimits
        {
            get { return _showLimits; }
            set { _showLimits = value; Invalidate(); }
        }

        public bool ShowSliderValue
        {
            get { return _showSliderValue; }
            set { _showSliderValue = value; Invalidate(); }
        }

        private double StepDelta
        {
            get { return _fineTune ? _fineTuneDelta : _smallDelta; }
        }

        #endregion

        #region Geometry

        private int ButtonWidth
        {
            get { return _showButtons ? System.Math.Max(8, Height) : 0; }
        }

        private Rectangle LeftButton
        {
            get { return new Rectangle(0, 0, ButtonWidth, Height); }
        }

        private Rectangle RightButton
        {
            get { return new Rectangle(Width - ButtonWidth, 0, ButtonWidth, Height); }
        }

        private Rectangle Track
        {
            get
            {
                int gap = _showButtons ? 1 : 0;
                int left = ButtonWidth + gap;
                return new Rectangle(left, 0, System.Math.Max(1, Width - 2 * left), Height);
            }
        }

        private double OuterSpan
        {
            get
            {
                double span = _outerMaxLimit - _outerMinLimit;
                return span > 0 ? span : 1;
            }
        }

        // The x of a value: the thumb centre moves from half a thumb in to half a thumb before
        // the end of the track.
        private int ValueToX(double value)
        {
            Rectangle track = Track;
            int usable = System.Math.Max(1, track.Width - kThumbWidth);
            double t = (value - _outerMinLimit) / OuterSpan;
            t = System.Math.Max(0, System.Math.Min(1, t));
            return track.Left + kThumbWidth / 2 + (int)System.Math.Round(t * usable);
        }

        private double XToValue(int x)
        {
            Rectangle track = Track;
            int usable = System.Math.Max(1, track.Width - kThumbWidth);
            double t = (double)(x - track.Left - kThumbWidth / 2) / usable;
            t = System.Math.Max(0, System.Math.Min(1, t));
            return _outerMinLimit + t * OuterSpan;
        }

        private Rectangle ThumbAt(double value)
        {
            int x = ValueToX(value);
            return new Rectangle(x - kThumbWidth / 2, 1, kThumbWidth, System.Math.Max(1, Height - 2));
        }

        #endregion

        #region Mouse and keys

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            EndEdit(true);
            Focus();
            if (_showButtons && LeftButton.Contains(e.Location))
            {
                StartRepeat(-StepDelta);
            }
            else if (_showButtons && RightButton.Contains(e.Location))
            {
                StartRepeat(StepDelta);
            }
            else if (ThumbAt(_value).Contains(e.Location))
            {
                _dragging = true;
                _dragStartX = e.X;
                _dragStartValue = _value;
                _dragValue = _value;
                Capture = true;
            }
            else if (Track.Contains(e.Location))
            {
                // A click beside the thumb moves it a large step towards the click.
                SetValue(_value + (e.X < ValueToX(_value) ? -_largeDelta : _largeDelta));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_dragging)
                return;
            double value;
            if (_fineTune)
                value = _dragStartValue + (e.X - _dragStartX) * _fineTuneDelta;
            else
                value = XToValue(e.X);
            value = Clamp(value);
            if (_rubberBandMode)
            {
                _dragValue = value;
                Invalidate();
            }
            else
            {
                SetValue(value);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _repeatTimer.Stop();
            if (_dragging)
            {
                _dragging = false;
                Capture = false;
                if (_rubberBandMode)
                    SetValue(_dragValue);
                Invalidate();
            }
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            // Losing the mouse ends a drag; a rubber band drag is dropped.
            if (_dragging && !Capture)
            {
                _dragging = false;
                Invalidate();
            }
            _repeatTimer.Stop();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (_allowEdit && e.Button == MouseButtons.Left && Track.Contains(e.Location))
                BeginEdit();
        }

        private void StartRepeat(double step)
        {
            _repeatStep = step;
            SetValue(_value + step);
            // The first repeat waits a little longer, as for a held key.
            _repeatTimer.Interval = 400;
            _repeatTimer.Start();
        }

        private void RepeatTimer_Tick(object sender, EventArgs e)
        {
            _repeatTimer.Interval = 80;
            if (Control.MouseButtons != MouseButtons.Left)
            {
                _repeatTimer.Stop();
                return;
            }
            SetValue(_value + _repeatStep);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Down:
                    SetValue(_value - StepDelta);
                    break;
                case Keys.Right:
                case Keys.Up:
                    SetValue(_value + StepDelta);
                    break;
                case Keys.PageDown:
                    SetValue(_value - _largeDelta);
                    break;
                case Keys.PageUp:
                    SetValue(_value + _largeDelta);
                    break;
                case Keys.Home:
                    SetValue(LowestValue);
                    break;
                case Keys.End:
                    SetValue(HighestValue);
                    break;
                case Keys.F2:
                case Keys.Enter:
                    if (_allowEdit)
                        BeginEdit();
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region In-place editing

        private string FormatValue(double value)
        {
            return value.ToString(_isExtAxis ? "0.00" : "0.##", CultureInfo.CurrentCulture);
        }

        private void BeginEdit()
        {
            Rectangle track = Track;
            _editBox.Font = this.Font;
            _editBox.Text = FormatValue(_value);
            int height = _editBox.PreferredHeight;
            _editBox.Bounds = new Rectangle(track.Left, System.Math.Max(0, (Height - height) / 2), track.Width, height);
            _editBox.Visible = true;
            _editBox.Focus();
            _editBox.SelectAll();
        }

        private void EndEdit(bool commit)
        {
            if (!_editBox.Visible)
                return;
            string text = _editBox.Text;
            _editBox.Visible = false;
            double value;
            if (commit && (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)))
            {
                SetValue(value);
            }
        }

        private void EditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                EndEdit(e.KeyCode == Keys.Enter);
                e.Handled = true;
                e.SuppressKeyPress = true;
                Focus();
            }
        }

        private void EditBox_Leave(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle track = Track;
            Color frame = Enabled ? SystemColors.ControlDark : SystemColors.ControlLight;

            // The track: the part outside the inner limits is grey, the allowed part white.
            using (Brush outside = new SolidBrush(SystemColors.ControlLight))
                g.FillRectangle(outside, track);
            int lowX = ValueToX(LowestValue);
            int highX = ValueToX(HighestValue);
            Rectangle allowed = new Rectangle(lowX - kThumbWidth / 2, track.Top, highX - lowX + kThumbWidth, track.Height);
            allowed.Intersect(track);
            using (Brush inside = new SolidBrush(Enabled ? SystemColors.Window : SystemColors.Control))
                g.FillRectangle(inside, allowed);
            using (Pen pen = new Pen(frame))
            {
                g.DrawRectangle(pen, track.Left, track.Top, track.Width - 1, track.Height - 1);
                if (_showLimits)
                {
                    // Marks at the inner limits.
                    g.DrawLine(pen, lowX, track.Top, lowX, track.Bottom - 1);
                    g.DrawLine(pen, highX, track.Top, highX, track.Bottom - 1);
                }
            }

            if (_showLimits)
            {
                Rectangle text = Rectangle.Inflate(track, -3, 0);
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
                TextRenderer.DrawText(g, FormatValue(LowestValue), Font, text, SystemColors.GrayText, flags | TextFormatFlags.Left);
                TextRenderer.DrawText(g, FormatValue(HighestValue), Font, text, SystemColors.GrayText, flags | TextFormatFlags.Right);
            }

            if (_dragging && _rubberBandMode)
            {
                // The band between the current value and the pending one.
                int x0 = ValueToX(_value);
                int x1 = ValueToX(_dragValue);
                Rectangle band = new Rectangle(System.Math.Min(x0, x1), track.Top + track.Height / 3,
                    System.Math.Abs(x1 - x0), System.Math.Max(1, track.Height / 3));
                using (Brush brush = new SolidBrush(Color.FromArgb(128, SystemColors.Highlight)))
                    g.FillRectangle(brush, band);
                DrawThumb(g, ThumbAt(_dragValue), true);
            }
            DrawThumb(g, ThumbAt(_value), !(_dragging && _rubberBandMode) && Focused);

            if (_showSliderValue)
            {
                double shown = _dragging && _rubberBandMode ? _dragValue : _value;
                TextRenderer.DrawText(g, FormatValue(shown), Font, track, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }

            if (_showButtons)
            {
                DrawButton(g, LeftButton, false);
                DrawButton(g, RightButton, true);
            }
        }

        private void DrawThumb(Graphics g, Rectangle thumb, bool highlighted)
        {
            using (Brush brush = new SolidBrush(highlighted ? SystemColors.Highlight : SystemColors.ControlDark))
                g.FillRectangle(brush, thumb);
            using (Pen pen = new Pen(SystemColors.ControlDarkDark))
                g.DrawRectangle(pen, thumb.Left, thumb.Top, thumb.Width - 1, thumb.Height - 1);
        }

        private void DrawButton(Graphics g, Rectangle bounds, bool right)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            ControlPaint.DrawButton(g, bounds, Enabled ? ButtonState.Normal : ButtonState.Inactive);
            // An arrow pointing the way the button moves the value.
            int cx = bounds.Left + bounds.Width / 2;
            int cy = bounds.Top + bounds.Height / 2;
            int s = System.Math.Max(2, System.Math.Min(bounds.Width, bounds.Height) / 4);
            Point[] arrow = right
                ? new[] { new Point(cx - s / 2, cy - s), new Point(cx - s / 2, cy + s), new Point(cx + s / 2 + 1, cy) }
                : new[] { new Point(cx + s / 2, cy - s), new Point(cx + s / 2, cy + s), new Point(cx - s / 2 - 1, cy) };
            using (Brush brush = new SolidBrush(Enabled ? SystemColors.ControlText : SystemColors.GrayText))
                g.FillPolygon(brush, arrow);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _repeatTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
