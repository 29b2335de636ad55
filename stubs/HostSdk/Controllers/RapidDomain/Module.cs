// Stand-in for the host program's SDK: a RAPID module loaded in a task.
using System.Linq;
using DRAVEVIO.Robotics.Controllers.ProgramModel;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class Module
    {
        internal Module(ModuleSource source)
        {
            Source = source;
        }

        internal ModuleSource Source { get; private set; }

        public string Name
        {
            get { return Source.Name; }
        }

        public Routine[] GetRoutines()
        {
            return Source.Routines.Select(r => new Routine(r)).ToArray();
        }
    }
}
