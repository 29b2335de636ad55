// Stand-in for the host program's SDK: a separator among command bar items.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarSeparator : CommandBarControl
    {
        public CommandBarSeparator()
            : base(null, null)
        {
        }
    }
}
