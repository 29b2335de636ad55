// Stand-in for the host program's SDK: a component that groups other components.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class GraphicComponentGroup : GraphicComponent, IHasGraphicComponents
    {
        public GraphicComponentGroup()
        {
            GraphicComponents = new GraphicComponentCollection(this);
        }

        public GraphicComponentCollection GraphicComponents { get; private set; }
    }
}
