// Stand-in for the host program's SDK: a robtarget shown in a work object; its Transform is the robtarget's frame under the object frame (a move through it is a change of the target).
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
            Visible = true;
            Transform = new Transform(WorkObjectFrame, robTarget != null ? robTarget.Frame : new Transform(null, (System.Action)null), NotifyChanged);
        }

        public RsWorkObject WorkObject { get; set; }

        public RsRobTarget RobTarget { get; private set; }

        public Transform Transform { get; private set; }

        public bool ShowReferenceFrame { get; set; }

        public bool ShowName { get; set; }

        public bool Visible { get; set; }

        // Moves the task's robot so that tool reaches this target (numeric inverse kinematics);
        // false, and the robot stays, when out of reach. notifyController changes nothing here.
        public bool JumpTo(RsToolData tool, bool notifyController)
        {
            RsTask task = Parent as RsTask;
            Mechanism robot = task != null ? task.Mechanism : null;
            double[] joints;
            if (robot == null || tool == null || !robot.CalculateInverseKinematics(this, tool, false, out joints))
            {
                return false;
            }
            return robot.SetJointValues(joints, notifyController);
        }

        private Matrix4 WorkObjectFrame()
        {
            return WorkObject != null ? WorkObject.ObjectFrame.GlobalMatrix : Matrix4.Identity;
        }
    }
}
