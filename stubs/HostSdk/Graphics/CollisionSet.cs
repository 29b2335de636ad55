// Stand-in for the host program's SDK: a collision set, two groups of objects checked against each other.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class CollisionSet : ProjectObject
    {
        private readonly List<GraphicComponent> _objectsA = new List<GraphicComponent>();
        private readonly List<GraphicComponent> _objectsB = new List<GraphicComponent>();

        public CollisionSet()
        {
            Active = true;
        }

        public IList<GraphicComponent> ObjectsA
        {
            get { return _objectsA; }
        }

        public IList<GraphicComponent> ObjectsB
        {
            get { return _objectsB; }
        }

        // Gap (m) under which two objects count as a near miss.
        public double NearMissDistance { get; set; }

        public bool Active { get; set; }
    }
}
