// Stand-in for the host program's SDK: RAPID tooldata; a robot-held tool's frame is relative to the robot's flange.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsToolData : RsDataDeclaration, IAttachableParent
    {
        private bool _robotHold = true;

        public RsToolData()
        {
            Frame = new Transform(FrameParent, NotifyChanged);
            LoadData = new RsLoadData(0.001, new Vector3(0, 0, 0.001), new Quaternion(1, 0, 0, 0), Vector3.ZeroVector);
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

        // The TCP: relative to the flange of the task's robot when robot-held, else in the world.
        public Transform Frame { get; private set; }

        public RsLoadData LoadData { get; set; }

        // Size (metres) the host draws the tool frame with.
        public double FrameSize { get; set; }

        public bool Visible { get; set; }

        public bool UIVisible { get; set; }

        public bool ShowName { get; set; }

        internal override void CopyDataTo(RsDataDeclaration copy)
        {
            RsToolData t = (RsToolData)copy;
            t.RobotHold = RobotHold;
            t.Frame.Matrix = Frame.Matrix;
            t.LoadData = new RsLoadData(LoadData.Mass, LoadData.Cog, LoadData.Aom, LoadData.Inertia);
            t.FrameSize = FrameSize;
        }

        private Matrix4 FrameParent()
        {
            RsTask task = Task;
            if (RobotHold && task != null && task.Mechanism != null)
            {
                return task.Mechanism.AttachmentFrame;
            }
            return Matrix4.Identity;
        }

        internal override string RapidType
        {
            get { return "tooldata"; }
        }
    }
}
