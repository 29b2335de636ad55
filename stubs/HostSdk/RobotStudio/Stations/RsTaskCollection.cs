// Stand-in for the host program's SDK: the motion tasks of a controller.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsTaskCollection : ProjectObjectCollection<RsTask>
    {
        internal RsTaskCollection(ProjectObject owner)
            : base(owner)
        {
        }

        public bool TryGetTask(string name, out RsTask task)
        {
            task = this[name];
            return task != null;
        }
    }
}
