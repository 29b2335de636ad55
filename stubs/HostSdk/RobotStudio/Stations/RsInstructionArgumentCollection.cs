// Stand-in for the host program's SDK: the arguments of an instruction.
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstructionArgumentCollection : IEnumerable<RsInstructionArgument>
    {
        private readonly List<RsInstructionArgument> _items = new List<RsInstructionArgument>();

        // The argument of that name, or null.
        public RsInstructionArgument this[string name]
        {
            get { return _items.Find(a => a.Name == name); }
        }

        public void Add(RsInstructionArgument argument)
        {
            _items.Add(argument);
        }

        public IEnumerator<RsInstructionArgument> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
