// Stand-in for the host program's SDK: the path procedures of a task.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsPathProcedureCollection : ProjectObjectCollection<RsPathProcedure>
    {
        internal RsPathProcedureCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
