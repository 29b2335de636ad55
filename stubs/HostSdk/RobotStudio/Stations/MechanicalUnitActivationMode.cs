// Stand-in for the host program's SDK: activation of a mechanical unit.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum MechanicalUnitActivationMode
    {
        Active,
        Off
    }
}
