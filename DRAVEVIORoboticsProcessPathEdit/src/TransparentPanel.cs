namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// To reimplement transparent panel. Currently I found no way to set GraphicControl's background transparent, so we need to a transparent panel to
    /// help walkaround
    /// </summary>
    public class TransparentPanel : Panel
    {
        public int Alpha { get; set; }

        public TransparentPanel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Opaque together with an empty OnPaintBackground stops the default background erase,
            // so the controls underneath stay visible.
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds the WS_EX_TRANSPARENT extended window style, so windows beneath this panel
                // are painted before it.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs paintg)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Alpha is expected to be between 0 and 255; a value outside that range makes
            // Color.FromArgb throw.
            g.DrawRectangle(new Pen(Color.FromArgb(Alpha, this.BackColor)), new Rectangle(0, 0, this.Size.Width, this.Size.Height));
            g.FillRectangle(new SolidBrush(Color.FromArgb(Alpha, this.BackColor)), 0, 0, this.Size.Width, this.Size.Height);
        }
    }
}
