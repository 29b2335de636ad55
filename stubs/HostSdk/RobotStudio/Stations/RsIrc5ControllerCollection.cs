// Stand-in for the host program's SDK: the controllers of a station.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsIrc5ControllerCollection : ProjectObjectCollection<RsIrc5Controller>
    {
        internal RsIrc5ControllerCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
