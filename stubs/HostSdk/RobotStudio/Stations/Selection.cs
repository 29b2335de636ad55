// Stand-in for the host program's SDK: Selection.SelectedObjects as the code names it from the Stations namespace.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public static class Selection
    {
        // The same selection as DRAVEVIO.Robotics.RobotStudio.Selection.SelectedObjects.
        public static class SelectedObjects
        {
            public static void Add(object item)
            {
                RobotStudio.Selection.SelectedObjects.Add(item);
            }

            public static void Clear()
            {
                RobotStudio.Selection.SelectedObjects.Clear();
            }
        }
    }
}
