// Stand-in for the host program's SDK: the buttons drawn over a graphics view.
using System.Collections.ObjectModel;
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class GraphicButtonCollection : Collection<GraphicButton>
    {
        private readonly GraphicControl _owner;

        internal GraphicButtonCollection(GraphicControl owner)
        {
            _owner = owner;
        }

        // Places a button with its top left corner at (x, y) in view pixels.
        public GraphicButton Add(string id, int x, int y, Bitmap image)
        {
            GraphicButton button = new GraphicButton(id, x, y, image);
            Add(button);
            return button;
        }

        protected override void InsertItem(int index, GraphicButton item)
        {
            base.InsertItem(index, item);
            _owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.Invalidate();
        }
    }
}
