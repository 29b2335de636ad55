/*
 * Shows a colored block next to a text label, as one entry in the chart's per-line readout.
 * Setting LabelString measures the text and resizes both the label and the whole control to fit
 * it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.AppFx
{
    public partial class GraphicInfoView : UserControl
    {
        public GraphicInfoView(Color color)
        {
            InitializeComponent();
            BackColor = Color.Transparent;
            _block.BackColor = color;
            DoubleBuffered = true;
        }

        public string LabelString
        {
            get
            {
                return _label.Text;
            }

            set
            {
                _label.Text = value;
                using (Graphics g = CreateGraphics())
                {
                    SizeF size = g.MeasureString(_label.Text, _label.Font);
                    _label.Width = (int)size.Width;
                    // The control ends 2 px past the label's right edge. With the label at x 21 in
                    // the designer layout, text measuring 40 px gives a control 63 px wide.
                    Width = (_label.Location).X + _label.Width + 2;
                }
            }
        }


    }
}
