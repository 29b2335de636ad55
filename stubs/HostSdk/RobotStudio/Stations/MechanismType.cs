// Stand-in for the host program's SDK: what a mechanism is.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum MechanismType
    {
        Robot,
        ExternalAxis,
        ExternalLinearMechanism,
        Track,
        Tool
    }
}
