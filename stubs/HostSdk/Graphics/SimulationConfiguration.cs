// Stand-in for the host program's SDK: the active simulation set-up (simulated objects, events, time mode).
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class SimulationConfiguration
    {
        private readonly List<ProjectObject> _simulatedObjects = new List<ProjectObject>();
        private readonly EventTable _eventTable = new EventTable();

        public IList<ProjectObject> SimulatedObjects
        {
            get { return _simulatedObjects; }
        }

        public EventTable EventTable
        {
            get { return _eventTable; }
        }

        public VirtualTimeMode VirtualTimeMode { get; set; }
    }
}
