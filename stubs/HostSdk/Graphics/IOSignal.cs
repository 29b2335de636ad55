// Stand-in for the host program's SDK: a digital/analog signal of a smart component or station.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class IOSignal : ProjectObject
    {
        private object _value = 0;

        public IOSignal(string name)
        {
            Name = name;
        }

        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyChanged();
            }
        }

        // The station's connections that start or end at this signal.
        public IOConnection[] GetConnections()
        {
            List<IOConnection> found = new List<IOConnection>();
            IOConnectionCollection connections = Owner.ConnectionsOf(Parent);
            if (connections != null)
            {
                foreach (IOConnection c in connections)
                {
                    if ((c.SourceObject == Parent && c.SourceSignal == Name) || (c.TargetObject == Parent && c.TargetSignal == Name))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
