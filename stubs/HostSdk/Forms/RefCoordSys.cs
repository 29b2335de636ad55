// Stand-in for the host program's SDK: the chosen reference coordinate system.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class RefCoordSys
    {
        public RefCoordSysItem Current { get; set; }
    }
}
