// Stand-in for the host program's SDK: RAPID robtarget; Frame is the TCP pose relative to a work object's object frame.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsRobTarget : RsDataDeclaration
    {
        public RsRobTarget()
        {
            Frame = new Transform(null, NotifyChanged);
        }

        public Transform Frame { get; private set; }

        internal override string RapidType
        {
            get { return "robtarget"; }
        }
    }
}
