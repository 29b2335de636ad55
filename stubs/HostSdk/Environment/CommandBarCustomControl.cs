// Stand-in for the host program's SDK: a command bar item holding a custom control.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarCustomControl : CommandBarControl
    {
        private CommandBarCustomControl(string id)
            : base(id, id)
        {
        }

        public static CommandBarCustomControl FromID(string id)
        {
            return Find<CommandBarCustomControl>(id);
        }
    }
}
