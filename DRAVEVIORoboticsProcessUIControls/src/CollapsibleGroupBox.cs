using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A GroupBox with a [+]/[-] toggle in its header. Collapsed, it shrinks to CollapseHeight and
    /// hides its children; expanded, it gets back its former height.
    /// </summary>
    public class CollapsibleGroupBox : GroupBox
    {
        public delegate void OnCollapseChanged(CollapsibleGroupBox sender, bool collapsed);

        public event OnCollapseChanged CollapseChanged;

        private const int kToggleSize = 11;
        private const int kToggleLeft = 6;

        private bool _collapsed;
        private int _collapseHeight = 22;
        // The last height given while expanded, returned to on expanding; 0 while unknown
        // (e.g. collapsed by the designer code before any size was set).
        private int _expandedHeight;
        // The children this box hid on collapsing, shown again on expanding.
        private readonly List<Control> _hiddenChildren = new List<Control>();

        public CollapsibleGroupBox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            // The default size set by the base constructor is nobody's choice.
            _expandedHeight = 0;
        }

        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (_collapsed == value)
                    return;
                _collapsed = value;
                if (_collapsed)
                    Collapse();
                else
                    Expand();
                Invalidate();
                if (CollapseChanged != null)
                    CollapseChanged(this, _collapsed);
            }
        }

        /// <summary>
        /// The height of the box while collapsed (the header only).
        /// </summary>
        public int CollapseHeight
        {
            get { return _collapseHeight; }
            set
            {
                _collapseHeight = System.Math.Max(0, value);
                if (_collapsed)
                    Height = _collapseHeight;
            }
        }

        private void Collapse()
        {
            _hiddenChildren.Clear();
            foreach (Control child in Controls)
            {
                if (child.Visible)
                {
                    _hiddenChildren.Add(child);
                    child.Visible = false;
                }
            }
            Height = _collapseHeight;
        }

        private void Expand()
        {
            foreach (Control child in _hiddenChildren)
                child.Visible = true;
            _hiddenChildren.Clear();
            int height = _expandedHeight;
            if (height <= _collapseHeight)
            {
                // Collapsed since it was built: the height is taken from the children's extent.
                height = _collapseHeight;
                foreach (Control child in Controls)
                    height = System.Math.Max(height, child.Bottom + child.Margin.Bottom + Padding.Bottom + 3);
            }
            Height = height;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (!_collapsed)
                _expandedHeight = Height;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // A child added while collapsed stays hidden until the box is expanded.
            if (_collapsed && e.Control.Visible)
            {
                _hiddenChildren.Add(e.Control);
                e.Control.Visible = false;
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            _hiddenChildren.Remove(e.Control);
        }

        private Rectangle ToggleBounds
        {
            get
            {
                int top = System.Math.Max(0, (Font.Height - kToggleSize) / 2);
                return new Rectangle(kToggleLeft, top, kToggleSize, kToggleSize);
            }
        }

        private Rectangle HeaderBounds
        {
            get
            {
                Size text = TextRenderer.MeasureText(Text ?? string.Empty, Font);
                int right = ToggleBounds.Right + 4 + text.Width;
                return new Rectangle(0, 0, System.Math.Min(Width, right + 4), System.Math.Max(Font.Height, kToggleSize) + 2);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A click on the toggle or the caption switches the state.
            if (e.Button == MouseButtons.Left && HeaderBounds.Contains(e.Location))
                Collapsed = !Collapsed;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle toggle = ToggleBounds;
            int lineY = toggle.Top + toggle.Height / 2;
            Color lineColor = SystemColors.ControlDark;

            // The frame: collapsed, only the header line is drawn.
            Size text = TextRenderer.MeasureText(Text ?? string.Empty, Font);
            int textLeft = toggle.Right + 3;
            int textRight = textLeft + text.Width;
            using (Pen pen = new Pen(lineColor))
            {
                if (_collapsed)
                {
                    g.DrawLine(pen, textRight + 2, lineY, Width - 2, lineY);
                }
                else
                {
                    g.DrawLine(pen, 0, lineY, kToggleLeft - 2, lineY);
                    g.DrawLine(pen, textRight + 2, lineY, Width - 1, lineY);
                    g.DrawLine(pen, 0, lineY, 0, Height - 1);
                    g.DrawLine(pen, Width - 1, lineY, Width - 1, Height - 1);
                    g.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
                }

                // The toggle: [-] when expanded, [+] when collapsed.
                using (Brush back = new SolidBrush(SystemColors.Window))
                    g.FillRectangle(back, toggle);
                g.DrawRectangle(pen, toggle);
            }
            using (Pen sign = new Pen(Enabled ? ForeColor : SystemColors.GrayText))
            {
                int cx = toggle.Left + toggle.Width / 2;
                int cy = toggle.Top + toggle.Height / 2;
                g.DrawLine(sign, toggle.Left + 2, cy, toggle.Right - 2, cy);
                if (_collapsed)
                    g.DrawLine(sign, cx, toggle.Top + 2, cx, toggle.Bottom - 2);
            }
            TextRenderer.DrawText(g, Text, Font, new Point(textLeft, 0),
                Enabled ? ForeColor : SystemColors.GrayText);
        }
    }
}
