// Stand-in for the host program's SDK: a robtarget shown in a work object; its Transform is the robtarget's frame under the object frame.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsTarget : ProjectObject
    {
        public RsTarget(RsWorkObject workObject, RsRobTarget robTarget)
        {
            WorkObject = workObject;
            RobTarget = robTarget;
            Name = robTarget != null ? robTarget.Name : null;
            Transform = new Transform(WorkObjectFrame, robTarget != null ? robTarget.Frame : new Transform(null, NotifyChanged));
        }

        public RsWorkObject WorkObject { get; private set; }

        public RsRobTarget RobTarget { get; private set; }

        public Transform Transform { get; private set; }

        public bool ShowReferenceFrame { get; set; }

        private Matrix4 WorkObjectFrame()
        {
            return WorkObject != null ? WorkObject.ObjectFrame.GlobalMatrix : Matrix4.Identity;
        }
    }
}
