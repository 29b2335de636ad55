using System.Collections.Generic;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// An object of the CAM tree (geometry group, operation...) with its status and its children.
    /// </summary>
    public class CAMObject
    {
        private readonly List<CAMObject> _children = new List<CAMObject>();

        public CAMStatus Status { get; set; }

        public List<CAMObject> Children
        {
            get { return _children; }
        }
    }
}
