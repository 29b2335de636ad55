// Stand-in for the host program's SDK: the picking settings of a graphics view.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class GraphicPicker
    {
        internal GraphicPicker()
        {
        }

        public bool EnableSelection { get; set; } = true;

        public bool SelectionPreview { get; set; }

        public SelectionModes SelectionMode { get; set; } = SelectionModes.Component;

        public SelectionHighlightType SelectionHighlight { get; set; } = SelectionHighlightType.PickBox;

        public SnapMode SnapMode { get; set; }

        public double SelectionRadius { get; set; }

        public FreehandMode FreehandMode { get; set; } = FreehandMode.NoFreehand;

        public FreehandReference FreehandReference { get; set; }
    }
}
