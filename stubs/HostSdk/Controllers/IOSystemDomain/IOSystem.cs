// Stand-in for the host program's SDK: the controller's I/O signals (none are configured in a new system).
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Controllers.IOSystemDomain
{
    public class IOSystem
    {
        private readonly Dictionary<string, Signal> signals = new Dictionary<string, Signal>(StringComparer.OrdinalIgnoreCase);

        /// The signal of that name, or null when the system has none.
        public Signal GetSignal(string name)
        {
            Signal signal;
            return signals.TryGetValue(name, out signal) ? signal : null;
        }
    }
}
