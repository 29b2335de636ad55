// Stand-in for the host program's SDK: state of the station simulation.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum SimulationState
    {
        Idle,
        Running,
        Paused
    }
}
