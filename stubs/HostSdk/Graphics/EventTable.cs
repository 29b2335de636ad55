// Stand-in for the host program's SDK: the simulation's event table (its entries only).
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class EventTable
    {
        private readonly List<object> _entries = new List<object>();

        public IList<object> EventTableEntries
        {
            get { return _entries; }
        }
    }
}
