// Stand-in for the host program's SDK: the instruction templates of a task: MoveJ, MoveL, MoveC and MoveAbsJ.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstructionDescriptionCollection
    {
        private readonly Dictionary<string, RsInstructionDescription> _items = new Dictionary<string, RsInstructionDescription>();

        internal RsInstructionDescriptionCollection()
        {
            Add(new RsMoveInstructionDescription("MoveJ", MotionType.Joint));
            Add(new RsMoveInstructionDescription("MoveL", MotionType.Linear));
            Add(new RsMoveInstructionDescription("MoveC", MotionType.Circular));
            Add(new RsMoveInstructionDescription("MoveAbsJ", MotionType.Absolute));
        }

        // The description of that instruction name, or null.
        public RsInstructionDescription this[string name]
        {
            get
            {
                RsInstructionDescription description;
                return _items.TryGetValue(name, out description) ? description : null;
            }
        }

        private void Add(RsInstructionDescription description)
        {
            _items[description.Name] = description;
        }
    }
}
