// Stand-in for the host program's SDK: RAPID wobjdata; the object frame is relative to the user frame.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsWorkObject : RsDataDeclaration, IAttachableParent, IAttachableChild
    {
        private bool _robotHold;

        public RsWorkObject()
        {
            UserFrame = new Transform(UserFrameParent, NotifyChanged);
            ObjectFrame = new Transform(() => UserFrame.GlobalMatrix, NotifyChanged);
            UserFrameProgrammed = true;
            UserFrameMechanicalUnit = string.Empty;
            FrameSize = 0.1;
        }

        public bool RobotHold
        {
            get { return _robotHold; }
            set
            {
                _robotHold = value;
                NotifyChanged();
            }
        }

        // False: the user frame is moved by a mechanical unit (UserFrameMechanicalUnit).
        public bool UserFrameProgrammed { get; set; }

        // Name of the mechanical unit that moves the user frame (when not programmed).
        public string UserFrameMechanicalUnit { get; set; }

        public Transform UserFrame { get; private set; }

        public Transform ObjectFrame { get; private set; }

        public bool Visible { get; set; }

        // Size (metres) the host draws the frames with.
        public double FrameSize { get; set; }

        public bool ShowName { get; set; }

        internal override void CopyDataTo(RsDataDeclaration copy)
        {
            RsWorkObject w = (RsWorkObject)copy;
            w.RobotHold = RobotHold;
            w.UserFrameProgrammed = UserFrameProgrammed;
            w.UserFrameMechanicalUnit = UserFrameMechanicalUnit;
            w.UserFrame.Matrix = UserFrame.Matrix;
            w.ObjectFrame.Matrix = ObjectFrame.Matrix;
            w.FrameSize = FrameSize;
        }

        // The user frame hangs on: an attachment's parent, the task's robot flange when robot-held,
        // the coupled mechanical unit's flange, else the world.
        private Matrix4 UserFrameParent()
        {
            Attachment attachment = Attachment.OfChild(this);
            if (attachment != null)
            {
                return attachment.ParentFrame;
            }
            RsTask task = Task;
            if (RobotHold && task != null && task.Mechanism != null)
            {
                return task.Mechanism.AttachmentFrame;
            }
            if (!UserFrameProgrammed && task != null && !string.IsNullOrEmpty(UserFrameMechanicalUnit))
            {
                RsIrc5Controller controller = task.Parent as RsIrc5Controller;
                RsMechanicalUnit unit = controller != null ? controller.MechanicalUnits[UserFrameMechanicalUnit] : null;
                if (unit != null && unit.Mechanism != null)
                {
                    return unit.Mechanism.AttachmentFrame;
                }
            }
            return Matrix4.Identity;
        }

        internal override string RapidType
        {
            get { return "wobjdata"; }
        }
    }
}
