// Stand-in for the host program's SDK: a tool strip showing a CommandBar's items.
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class ToolBarControl : ToolStrip
    {
        public ToolBarControl()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            CommandBar.Controls.Changed += (s, e) => Rebuild();
            Application.Idle += OnIdle;
        }

        public CommandBar CommandBar { get; } = new CommandBar();

        protected override void Dispose(bool disposing)
        {
            Application.Idle -= OnIdle;
            base.Dispose(disposing);
        }

        private void Rebuild()
        {
            Items.Clear();
            CommandBarControl previous = null;
            foreach (CommandBarControl control in CommandBar.Controls)
            {
                // Buttons show their caption too, so that they can be seen without their art; a
                // header right after a button is that button's label, so it is left out.
                if (!(control is CommandBarHeader && previous is CommandBarButton))
                {
                    ToolStripItem item = CommandBarItems.CreateToolItem(control);
                    if (item is ToolStripButton)
                    {
                        item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    }
                    Items.Add(item);
                }
                previous = control;
            }
            OnIdle(this, EventArgs.Empty);
        }

        // Enabled, checked and selected states follow the commands.
        private void OnIdle(object sender, EventArgs e)
        {
            foreach (ToolStripItem item in Items)
            {
                CommandBarItems.Update(item);
            }
        }
    }
}
