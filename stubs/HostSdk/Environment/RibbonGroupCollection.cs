// Stand-in for the host program's SDK: the groups of a ribbon tab, also found by id.
using System.Collections.ObjectModel;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class RibbonGroupCollection : Collection<RibbonGroup>
    {
        // The first group with this id, or null.
        public RibbonGroup this[string id]
        {
            get
            {
                foreach (RibbonGroup group in this)
                {
                    if (group.Id == id)
                    {
                        return group;
                    }
                }
                return null;
            }
        }
    }
}
