// Stand-in for the host program's SDK: the host's current selection of station objects.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Selection
{
    public static class SelectedObjects
    {
        private static readonly List<object> _items = new List<object>();

        // The selected object when exactly one is selected, else null.
        public static object SingleSelectedObject
        {
            get { return _items.Count == 1 ? _items[0] : null; }
        }

        public static void Add(object item)
        {
            if (item != null && !_items.Contains(item))
            {
                _items.Add(item);
            }
        }

        public static void Clear()
        {
            _items.Clear();
        }

        // A copy of the selection, in the order it was made.
        internal static List<object> Items()
        {
            return new List<object>(_items);
        }
    }
}
