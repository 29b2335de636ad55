// Stand-in for the host program's SDK: one category of the event log and its messages.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Controllers.EventLogDomain
{
    public class EventLogCategory
    {
        public string Name { get; internal set; }

        public List<string> Messages { get; } = new List<string>();
    }
}
