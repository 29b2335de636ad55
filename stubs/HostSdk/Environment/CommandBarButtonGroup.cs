// Stand-in for the host program's SDK: a row of buttons shown as one command bar item.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarButtonGroup : CommandBarControl
    {
        private CommandBarButtonGroup(string id)
            : base(id, id)
        {
        }

        public static CommandBarButtonGroup FromID(string id)
        {
            return Find<CommandBarButtonGroup>(id);
        }
    }
}
