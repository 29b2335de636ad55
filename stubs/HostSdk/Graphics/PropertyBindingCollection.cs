// Stand-in for the host program's SDK: the property bindings of a station.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class PropertyBindingCollection : ProjectObjectCollection<PropertyBinding>
    {
        internal PropertyBindingCollection(ProjectObject owner)
            : base(owner)
        {
            Owner.Register(owner, this);
        }
    }
}
