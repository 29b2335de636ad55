// Stand-in for the host program's SDK: external axis values a..f of a robtarget (9E9 = unused).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class ExternalAxisValues
    {
        public ExternalAxisValues()
        {
            Eax_a = Eax_b = Eax_c = Eax_d = Eax_e = Eax_f = 9e9;
        }

        public double Eax_a { get; set; }

        public double Eax_b { get; set; }

        public double Eax_c { get; set; }

        public double Eax_d { get; set; }

        public double Eax_e { get; set; }

        public double Eax_f { get; set; }
    }
}
