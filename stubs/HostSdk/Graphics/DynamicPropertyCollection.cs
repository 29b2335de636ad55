// Stand-in for the host program's SDK: the dynamic properties of a smart component.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class DynamicPropertyCollection : ProjectObjectCollection<DynamicProperty>
    {
        internal DynamicPropertyCollection(ProjectObject owner)
            : base(owner)
        {
        }

        public bool Remove(string name)
        {
            return Remove(this[name]);
        }
    }
}
