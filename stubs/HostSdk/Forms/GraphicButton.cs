// Stand-in for the host program's SDK: an image button drawn over the graphics view.
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class GraphicButton
    {
        internal GraphicButton(string id, int x, int y, Bitmap image)
        {
            Id = id;
            Bounds = new Rectangle(x, y, image != null ? image.Width : 0, image != null ? image.Height : 0);
            Image = image;
        }

        public string Id { get; }

        internal Rectangle Bounds { get; }

        internal Bitmap Image { get; }
    }
}
