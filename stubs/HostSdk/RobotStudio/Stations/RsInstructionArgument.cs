// Stand-in for the host program's SDK: one named argument of an instruction (its value as RAPID text).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstructionArgument
    {
        public RsInstructionArgument(string name, string value)
        {
            Name = name;
            Value = value;
            Enabled = true;
        }

        public string Name { get; private set; }

        public string Value { get; set; }

        public bool Enabled { get; set; }
    }
}
