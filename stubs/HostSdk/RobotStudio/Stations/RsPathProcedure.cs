// Stand-in for the host program's SDK: a RAPID path procedure, a list of instructions.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsPathProcedure : ProjectObject
    {
        public RsPathProcedure(string name)
        {
            Name = name;
            ModuleName = "Module1";
            Instructions = new RsInstructionCollection(this);
        }

        public string ModuleName { get; set; }

        public RsInstructionCollection Instructions { get; private set; }
    }
}
