using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// A group of machining geometry: the part holding the geometry's bodies and the feature
    /// curves found on it; its children are the operations computed from it.
    /// </summary>
    public class GeometryGroup : CAMObject
    {
        private readonly Part _container;

        public GeometryGroup(Part container)
        {
            _container = container;
            Entity = new GeometryEntity();
        }

        public GeometryEntity Entity { get; private set; }

        /// <summary>
        /// The part whose bodies hold the group's geometry (the feature curves' wires).
        /// </summary>
        public Part GetGeomContainer()
        {
            return _container;
        }

        /// <summary>
        /// Sets the status of every object below the group.
        /// </summary>
        public void SetChildrenStatus(CAMStatus status)
        {
            SetStatus(this, status);
        }

        private static void SetStatus(CAMObject parent, CAMStatus status)
        {
            foreach (CAMObject child in parent.Children)
            {
                child.Status = status;
                SetStatus(child, status);
            }
        }
    }
}
