// Stand-in for the host program's SDK: the mechanical units of a controller.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsMechanicalUnitCollection : ProjectObjectCollection<RsMechanicalUnit>
    {
        internal RsMechanicalUnitCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
