// Stand-in for the host program's SDK: a station's robot controller; its system is a local folder run by a virtual controller.
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.Controllers;
using global::RobotStudio.API.Internal;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsIrc5Controller : ProjectObject
    {
        // Host side (station loader): creates the system folder when missing and registers its
        // virtual controller with the given task names.
        public RsIrc5Controller(string name, string systemPath, IEnumerable<string> taskNames)
        {
            Name = name;
            SystemPath = Path.GetFullPath(systemPath);
            Directory.CreateDirectory(SystemPath);
            Tasks = new RsTaskCollection(this);
            MechanicalUnits = new RsMechanicalUnitCollection(this);
            foreach (string taskName in taskNames)
            {
                Tasks.Add(new RsTask(taskName));
            }
            Controller controller = VirtualControllers.Register(name, SystemPath, taskNames);
            SystemId = "{" + controller.SystemId.ToString().ToUpperInvariant() + "}";
            ControllerConnection = new ApiControllerConnection(controller);
        }

        public string DisplayName
        {
            get { return Name; }
        }

        // Braced system GUID of the virtual controller.
        public string SystemId { get; private set; }

        // Full path of the controller's system folder.
        public string SystemPath { get; private set; }

        public RsTaskCollection Tasks { get; private set; }

        public RsMechanicalUnitCollection MechanicalUnits { get; private set; }

        public ApiControllerConnection ControllerConnection { get; private set; }

        // The mechanical units the task's controller runs in that task (robot first, then external axes).
        public static RsMechanicalUnit[] FindMechanicalUnitsByTask(RsTask task)
        {
            List<RsMechanicalUnit> units = new List<RsMechanicalUnit>();
            RsIrc5Controller controller = task != null ? task.Parent as RsIrc5Controller : null;
            if (controller != null)
            {
                foreach (RsMechanicalUnit unit in controller.MechanicalUnits)
                {
                    if (unit.Task == task)
                    {
                        units.Add(unit);
                    }
                }
            }
            return units.ToArray();
        }
    }
}
