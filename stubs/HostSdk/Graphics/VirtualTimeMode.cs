// Stand-in for the host program's SDK: how the simulation clock runs.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum VirtualTimeMode
    {
        FreeRun,
        VirtualTimeLimited
    }
}
