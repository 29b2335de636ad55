/*
 * A form that shows a single image, stretched to fill its whole client area. The Image property
 * reads and writes that image directly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.AppFx
{
    public partial class PictureToolTip : Form
    {
        public PictureToolTip()
        {
            InitializeComponent();
        }

        public Image Image
        {
            get
            {
                return _pictureBox.Image;
            }

            set
            {
                _pictureBox.Image = value;
            }
        }
    }
}
