// Stand-in for the host program's SDK: a RAPID instruction of a path procedure (Name is the instruction, e.g. MoveL).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstruction : ProjectObject
    {
        public RsInstruction(string instructionName)
        {
            Name = instructionName;
            InstructionArguments = new RsInstructionArgumentCollection();
        }

        public RsInstructionArgumentCollection InstructionArguments { get; private set; }
    }
}
