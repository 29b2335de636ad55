// Stand-in for the host program's SDK: a move instruction; its point arguments name robtargets of the task.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsMoveInstruction : RsInstruction
    {
        // Host side: e.g. ("MoveL", "Target_10") or ("MoveC", "Target_20", "Target_30").
        public RsMoveInstruction(string instructionName, string toPoint, string cirPoint = null)
            : base(instructionName)
        {
            if (cirPoint != null)
            {
                InstructionArguments.Add(new RsInstructionArgument("CirPoint", cirPoint));
            }
            InstructionArguments.Add(new RsInstructionArgument("ToPoint", toPoint));
        }

        public RsInstructionArgument GetToPointArgument()
        {
            return InstructionArguments["ToPoint"];
        }

        public RsInstructionArgument GetCirPointArgument()
        {
            return InstructionArguments["CirPoint"];
        }

        public RsInstructionArgument GetViaPointArgument()
        {
            return InstructionArguments["ViaPoint"];
        }
    }
}
