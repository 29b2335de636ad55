// Stand-in for the host program's SDK: the data declarations of a task.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsDataDeclarationCollection : ProjectObjectCollection<RsDataDeclaration>
    {
        internal RsDataDeclarationCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
