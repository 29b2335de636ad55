// Stand-in for the host program's SDK: the collision sets of a station.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class CollisionSetCollection : ProjectObjectCollection<CollisionSet>
    {
        internal CollisionSetCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
