// Stand-in for the host program's SDK: a caption line among command bar items.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarHeader : CommandBarControl
    {
        public CommandBarHeader(string caption)
            : base(null, caption)
        {
        }
    }
}
