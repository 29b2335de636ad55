// Stand-in for the host program's SDK: a popup menu of commands (ribbon drop-down or context menu).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarPopup : CommandBarControl
    {
        private CommandBarButton _clickButton;
        private ContextMenuStrip _menu;

        public CommandBarPopup(string id, string caption)
            : base(id, caption)
        {
            Controls = new CommandBarControlCollection(this);
        }

        public CommandBarControlCollection Controls { get; }

        public CommandBarPopupEnableMode Enabled { get; set; } = CommandBarPopupEnableMode.Application;

        // The button run when the popup's face is clicked.
        public CommandBarButton ClickButton
        {
            get
            {
                return _clickButton;
            }
            set
            {
                _clickButton = value;
                if (value != null && OnRibbon)
                {
                    value.PlaceOnRibbon();
                }
            }
        }

        public override bool IsEnabled
        {
            get
            {
                if (Enabled != CommandBarPopupEnableMode.AllItems)
                {
                    return true;
                }
                foreach (CommandBarControl item in AllItems())
                {
                    if (item.IsEnabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static CommandBarPopup FromID(string id)
        {
            return Find<CommandBarPopup>(id);
        }

        // Shows the popup's items as a context menu at a screen position.
        public void Show(int x, int y)
        {
            if (_menu == null)
            {
                _menu = new ContextMenuStrip();
            }
            _menu.Items.Clear();
            foreach (CommandBarControl control in Controls)
            {
                _menu.Items.Add(CommandBarItems.CreateMenuItem(control));
            }
            _menu.Show(new Point(x, y));
        }

        internal virtual IEnumerable<CommandBarControl> AllItems()
        {
            if (_clickButton != null)
            {
                yield return _clickButton;
            }
            foreach (CommandBarControl control in Controls)
            {
                yield return control;
            }
        }

        internal override void PlaceOnRibbon()
        {
            base.PlaceOnRibbon();
            foreach (CommandBarControl item in AllItems())
            {
                item.PlaceOnRibbon();
            }
        }
    }
}
