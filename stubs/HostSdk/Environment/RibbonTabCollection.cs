// Stand-in for the host program's SDK: the ribbon's tabs, also found by id.
using System.Collections.ObjectModel;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class RibbonTabCollection : Collection<RibbonTab>
    {
        // The first tab with this id, or null.
        public RibbonTab this[string id]
        {
            get
            {
                foreach (RibbonTab tab in this)
                {
                    if (tab.Id == id)
                    {
                        return tab;
                    }
                }
                return null;
            }
        }
    }
}
