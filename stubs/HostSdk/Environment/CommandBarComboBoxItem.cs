// Stand-in for the host program's SDK: one entry of a CommandBarComboBox.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarComboBoxItem
    {
        public CommandBarComboBoxItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
