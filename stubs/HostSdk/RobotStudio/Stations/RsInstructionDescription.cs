// Stand-in for the host program's SDK: the template of an instruction a task knows (by instruction name).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstructionDescription
    {
        public RsInstructionDescription(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
