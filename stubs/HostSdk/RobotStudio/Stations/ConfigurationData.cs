// Stand-in for the host program's SDK: robot configuration of a robtarget (cf1, cf4, cf6, cfx).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public struct ConfigurationData
    {
        public int Cf1 { get; set; }

        public int Cf4 { get; set; }

        public int Cf6 { get; set; }

        public int Cfx { get; set; }
    }
}
