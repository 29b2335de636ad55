// Stand-in for the host program's SDK: the host's option settings, by section and name.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class Options
    {
        // The host's defaults: virtual time switched on automatically, no free run.
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>
        {
            { "RobotStudio/VirtualTime.AutoVTMode", true },
            { "RobotStudio/VirtualTime.FreeRun", false }
        };

        // The option's value, or null when the host has no such option.
        public static object GetValue(string section, string name)
        {
            object value;
            return _values.TryGetValue(section + "/" + name, out value) ? value : null;
        }
    }
}
