// Stand-in for the host program's SDK: the items of a tool bar.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBar
    {
        public CommandBar()
        {
            Controls = new CommandBarControlCollection(this);
        }

        public CommandBarControlCollection Controls { get; }
    }
}
