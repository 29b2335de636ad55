// Stand-in for the host program's SDK: a drop-down list on a command bar.
using System;
using System.Collections.ObjectModel;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarComboBox : CommandBarControl
    {
        private int _selectedIndex = -1;

        public CommandBarComboBox(string id)
            : base(id, id)
        {
        }

        public event EventHandler SelectionChanged;

        public Collection<CommandBarComboBoxItem> Items { get; } = new Collection<CommandBarComboBoxItem>();

        public int Width { get; set; }

        // Raises SelectionChanged when the index changes.
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                if (value < -1 || value >= Items.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                if (_selectedIndex == value)
                {
                    return;
                }
                _selectedIndex = value;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public static CommandBarComboBox FromID(string id)
        {
            return Find<CommandBarComboBox>(id);
        }
    }
}
