// Stand-in for the host program's SDK: the items of a ribbon group, popup or command bar.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarControlCollection : Collection<CommandBarControl>
    {
        private readonly object _owner;

        internal CommandBarControlCollection(object owner)
        {
            _owner = owner;
        }

        // Raised after any change, for views that show the items.
        internal event EventHandler Changed;

        internal bool OwnerOnRibbon
        {
            get
            {
                CommandBarControl control = _owner as CommandBarControl;
                return _owner is RibbonGroup || (control != null && control.OnRibbon);
            }
        }

        public void AddRange(IEnumerable<CommandBarControl> controls)
        {
            foreach (CommandBarControl control in controls)
            {
                Add(control);
            }
        }

        protected override void InsertItem(int index, CommandBarControl item)
        {
            base.InsertItem(index, item);
            if (OwnerOnRibbon)
            {
                item.PlaceOnRibbon();
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, CommandBarControl item)
        {
            base.SetItem(index, item);
            if (OwnerOnRibbon)
            {
                item.PlaceOnRibbon();
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
