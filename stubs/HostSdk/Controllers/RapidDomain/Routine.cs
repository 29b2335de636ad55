// Stand-in for the host program's SDK: a RAPID routine (PROC, FUNC or TRAP) of a module.
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class Routine
    {
        internal Routine(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
