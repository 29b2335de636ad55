// Stand-in for the host program's SDK: the signal connections of a station.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class IOConnectionCollection : ProjectObjectCollection<IOConnection>
    {
        internal IOConnectionCollection(ProjectObject owner)
            : base(owner)
        {
            Owner.Register(owner, this);
        }
    }
}
