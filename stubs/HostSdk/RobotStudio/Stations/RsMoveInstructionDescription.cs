// Stand-in for the host program's SDK: the template of a move instruction, with its kind of motion.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsMoveInstructionDescription : RsInstructionDescription
    {
        public RsMoveInstructionDescription(string name, MotionType motionType)
            : base(name)
        {
            MotionType = motionType;
        }

        public MotionType MotionType { get; private set; }
    }
}
