// Stand-in for the host program's SDK: the registry of virtual controllers.
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Controllers
{
    /// The host's station uses Register to create the virtual controller of an RsIrc5Controller.
    public static class VirtualControllers
    {
        private static readonly Dictionary<string, Controller> registered = new Dictionary<string, Controller>(StringComparer.OrdinalIgnoreCase);

        /// Registers (or finds again, by its full system path) the virtual controller whose system folder is systemPath.
        public static Controller Register(string systemName, string systemPath, IEnumerable<string> taskNames)
        {
            string fullPath = Path.GetFullPath(systemPath);
            Controller controller;
            if (!registered.TryGetValue(fullPath, out controller))
            {
                Directory.CreateDirectory(fullPath);
                controller = new Controller(Guid.NewGuid(), systemName, fullPath);
                registered.Add(fullPath, controller);
            }
            foreach (string taskName in taskNames)
            {
                controller.Rapid.AddTask(taskName);
            }
            return controller;
        }

        internal static IEnumerable<Controller> All
        {
            get { return registered.Values; }
        }

        internal static bool Contains(Controller controller)
        {
            return registered.ContainsValue(controller);
        }
    }
}
