// Stand-in for the host program's SDK: the instructions of a path procedure.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstructionCollection : ProjectObjectCollection<RsInstruction>
    {
        internal RsInstructionCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
