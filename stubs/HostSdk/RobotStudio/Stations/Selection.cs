// Stand-in for the host program's SDK: Selection.SelectedObjects as the code names it from the Stations namespace.
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public static class Selection
    {
        private static readonly SelectedObjectCollection _selectedObjects = new SelectedObjectCollection();

        // The same selection as DRAVEVIO.Robotics.RobotStudio.Selection.SelectedObjects.
        public static SelectedObjectCollection SelectedObjects
        {
            get { return _selectedObjects; }
        }

        public class SelectedObjectCollection : IEnumerable<object>
        {
            internal SelectedObjectCollection()
            {
            }

            public void Add(object item)
            {
                RobotStudio.Selection.SelectedObjects.Add(item);
            }

            public void Clear()
            {
                RobotStudio.Selection.SelectedObjects.Clear();
            }

            public IEnumerator<object> GetEnumerator()
            {
                return RobotStudio.Selection.SelectedObjects.Items().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
