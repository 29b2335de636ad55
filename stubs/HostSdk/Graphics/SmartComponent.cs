// Stand-in for the host program's SDK: a smart component (child components, role object, signals and properties).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class SmartComponent : GraphicComponent, IHasGraphicComponents
    {
        public SmartComponent()
        {
            GraphicComponents = new GraphicComponentCollection(this);
            IOSignals = new IOSignalCollection(this);
            Properties = new DynamicPropertyCollection(this);
        }

        public GraphicComponentCollection GraphicComponents { get; private set; }

        // The object the component stands for (e.g. the mechanism of a tool), or null.
        public ProjectObject RoleObject { get; set; }

        public IOSignalCollection IOSignals { get; private set; }

        public DynamicPropertyCollection Properties { get; private set; }
    }
}
