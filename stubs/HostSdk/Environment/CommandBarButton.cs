// Stand-in for the host program's SDK: a command button, found by its id.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarButton : CommandBarControl
    {
        public CommandBarButton(string id)
            : this(id, id)
        {
        }

        public CommandBarButton(string id, string caption)
            : base(id, caption)
        {
        }

        public event ExecuteCommandEventHandler ExecuteCommand;

        public bool DefaultEnabled { get; set; } = true;

        public bool DefaultChecked { get; set; }

        public override bool IsEnabled
        {
            get { return DefaultEnabled; }
        }

        public bool IsChecked
        {
            get { return DefaultChecked; }
        }

        // The button registered under the id, or null.
        public static CommandBarButton FromID(string id)
        {
            return Find<CommandBarButton>(id);
        }

        // Runs the command as a click does; a disabled command does nothing.
        public void Execute()
        {
            if (IsEnabled)
            {
                ExecuteCommand?.Invoke(this, new ExecuteCommandEventArgs(Id));
            }
        }
    }
}
