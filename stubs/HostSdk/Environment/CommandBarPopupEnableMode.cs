// Stand-in for the host program's SDK: how a popup's enabled state is decided.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public enum CommandBarPopupEnableMode
    {
        // Enabled; the host application decides (context menus).
        Application = 0,
        Always = 1,
        // Enabled while any of its items is enabled.
        AllItems = 2,
    }
}
