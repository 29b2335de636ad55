// Stand-in for the host program's SDK: finds the signal connections and property bindings held by an object's root (the station).
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal static class Owner
    {
        private static readonly ConditionalWeakTable<ProjectObject, IOConnectionCollection> _connections = new ConditionalWeakTable<ProjectObject, IOConnectionCollection>();
        private static readonly ConditionalWeakTable<ProjectObject, PropertyBindingCollection> _bindings = new ConditionalWeakTable<ProjectObject, PropertyBindingCollection>();

        public static void Register(ProjectObject owner, IOConnectionCollection connections)
        {
            _connections.Remove(owner);
            _connections.Add(owner, connections);
        }

        public static void Register(ProjectObject owner, PropertyBindingCollection bindings)
        {
            _bindings.Remove(owner);
            _bindings.Add(owner, bindings);
        }

        public static IOConnectionCollection ConnectionsOf(ProjectObject obj)
        {
            IOConnectionCollection found;
            return obj != null && _connections.TryGetValue(Root(obj), out found) ? found : null;
        }

        public static PropertyBindingCollection BindingsOf(ProjectObject obj)
        {
            PropertyBindingCollection found;
            return obj != null && _bindings.TryGetValue(Root(obj), out found) ? found : null;
        }

        private static ProjectObject Root(ProjectObject obj)
        {
            while (obj.Parent != null)
            {
                obj = obj.Parent;
            }
            return obj;
        }
    }
}
