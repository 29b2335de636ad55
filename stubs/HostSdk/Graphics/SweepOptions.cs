// Stand-in for the host program's SDK: options of Body.Extrude.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class SweepOptions
    {
        // True: the swept body is closed by its start and end faces.
        public bool MakeSolid { get; set; }
    }
}
