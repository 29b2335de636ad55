// Stand-in for the host program's SDK: the controller's event log (a virtual system that runs nothing logs nothing).
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Controllers.EventLogDomain
{
    public class EventLog
    {
        private readonly List<EventLogCategory> categories = new List<EventLogCategory>();

        public EventLogCategory[] GetCategories()
        {
            return categories.ToArray();
        }
    }
}
