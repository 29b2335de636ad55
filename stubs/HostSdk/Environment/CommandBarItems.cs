// Stand-in for the host program's SDK: WinForms items showing command bar controls.
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    internal static class CommandBarItems
    {
        // A context menu entry for the control; buttons run their command when clicked.
        internal static ToolStripItem CreateMenuItem(CommandBarControl control)
        {
            if (control is CommandBarSeparator)
            {
                return new ToolStripSeparator();
            }
            if (control is CommandBarHeader)
            {
                return new ToolStripLabel(control.Caption) { Font = new Font(SystemFonts.MenuFont, FontStyle.Bold) };
            }
            ToolStripMenuItem item = new ToolStripMenuItem(control.Caption, control.Image) { Tag = control, Enabled = control.IsEnabled };
            CommandBarButton button = control as CommandBarButton;
            if (button != null)
            {
                item.Checked = button.IsChecked;
                item.Click += (s, e) => button.Execute();
            }
            CommandBarPopup popup = control as CommandBarPopup;
            if (popup != null)
            {
                foreach (CommandBarControl child in popup.AllItems())
                {
                    item.DropDownItems.Add(CreateMenuItem(child));
                }
            }
            return item;
        }

        // A tool bar item for the control; its state is refreshed by Update.
        internal static ToolStripItem CreateToolItem(CommandBarControl control)
        {
            CommandBarButton button = control as CommandBarButton;
            if (button != null)
            {
                ToolStripButton item = new ToolStripButton(button.Caption, button.Image) { Tag = button, ToolTipText = button.HelpText };
                item.DisplayStyle = button.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
                item.Click += (s, e) => button.Execute();
                return item;
            }
            CommandBarComboBox combo = control as CommandBarComboBox;
            if (combo != null)
            {
                ToolStripComboBox item = new ToolStripComboBox { Tag = combo, ToolTipText = combo.HelpText, DropDownStyle = ComboBoxStyle.DropDownList };
                if (combo.Width > 0)
                {
                    item.Width = combo.Width;
                }
                foreach (CommandBarComboBoxItem entry in combo.Items)
                {
                    item.Items.Add(entry.Text);
                }
                item.SelectedIndex = combo.SelectedIndex;
                item.SelectedIndexChanged += (s, e) => combo.SelectedIndex = item.SelectedIndex;
                return item;
            }
            if (control is CommandBarSeparator)
            {
                return new ToolStripSeparator();
            }
            return new ToolStripLabel(control.Caption) { Tag = control };
        }

        internal static void Update(ToolStripItem item)
        {
            CommandBarControl control = item.Tag as CommandBarControl;
            if (control == null)
            {
                return;
            }
            item.Enabled = control.IsEnabled;
            ToolStripButton toolButton = item as ToolStripButton;
            if (toolButton != null)
            {
                toolButton.Checked = ((CommandBarButton)control).IsChecked;
            }
            ToolStripComboBox toolCombo = item as ToolStripComboBox;
            if (toolCombo != null && toolCombo.SelectedIndex != ((CommandBarComboBox)control).SelectedIndex)
            {
                toolCombo.SelectedIndex = ((CommandBarComboBox)control).SelectedIndex;
            }
        }
    }
}
