// Stand-in for the host program's SDK: the host's open windows; the host shows what is added.
using System;
using System.Collections.ObjectModel;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class WindowCollection : Collection<Window>
    {
        public event EventHandler<Window> WindowAdded;

        public event EventHandler<Window> WindowRemoved;

        protected override void InsertItem(int index, Window item)
        {
            base.InsertItem(index, item);
            WindowAdded?.Invoke(this, item);
        }

        protected override void SetItem(int index, Window item)
        {
            Window old = this[index];
            base.SetItem(index, item);
            WindowRemoved?.Invoke(this, old);
            WindowAdded?.Invoke(this, item);
        }

        protected override void RemoveItem(int index)
        {
            Window old = this[index];
            base.RemoveItem(index);
            if (Window.ActiveWindow == old)
            {
                Window.ActiveWindow = null;
            }
            WindowRemoved?.Invoke(this, old);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
    }
}
