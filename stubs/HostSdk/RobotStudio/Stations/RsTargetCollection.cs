// Stand-in for the host program's SDK: the targets of a task.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsTargetCollection : ProjectObjectCollection<RsTarget>
    {
        internal RsTargetCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
