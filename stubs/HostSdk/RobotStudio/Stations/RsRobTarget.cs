// Stand-in for the host program's SDK: RAPID robtarget; Frame is the TCP pose relative to a work object's object frame.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsRobTarget : RsDataDeclaration
    {
        public RsRobTarget()
        {
            Frame = new Transform(null, NotifyChanged);
            ExternalAxes = new ExternalAxisValues();
        }

        public Transform Frame { get; private set; }

        public ExternalAxisValues ExternalAxes { get; private set; }

        // Copies the values; notifyController is accepted for the host's controller and changes nothing here.
        public void SetExternalAxes(ExternalAxisValues values, bool notifyController)
        {
            ExternalAxes = new ExternalAxisValues
            {
                Eax_a = values.Eax_a, Eax_b = values.Eax_b, Eax_c = values.Eax_c,
                Eax_d = values.Eax_d, Eax_e = values.Eax_e, Eax_f = values.Eax_f
            };
            NotifyChanged();
        }

        internal override void CopyDataTo(RsDataDeclaration copy)
        {
            RsRobTarget r = (RsRobTarget)copy;
            r.Frame.Matrix = Frame.Matrix;
            r.SetExternalAxes(ExternalAxes, false);
        }

        internal override string RapidType
        {
            get { return "robtarget"; }
        }
    }
}
