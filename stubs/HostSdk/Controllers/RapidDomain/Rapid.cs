// Stand-in for the host program's SDK: the controller's RAPID domain (tasks and their modules; nothing is executed).
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class Rapid
    {
        private readonly List<Task> tasks = new List<Task>();

        internal int MasterCount { get; set; }

        /// True while a Mastership on this domain is held.
        public bool IsMaster
        {
            get { return MasterCount > 0; }
        }

        /// RAPID is not executed, so execution stays stopped.
        public ExecutionStatus ExecutionStatus
        {
            get { return ExecutionStatus.Stopped; }
        }

        public Task[] GetTasks()
        {
            return tasks.ToArray();
        }

        internal void AddTask(string name)
        {
            if (!tasks.Exists(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                tasks.Add(new Task(name));
            }
        }
    }
}
