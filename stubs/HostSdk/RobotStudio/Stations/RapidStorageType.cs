// Stand-in for the host program's SDK: storage class of a RAPID data declaration.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum RapidStorageType
    {
        Persistent,
        Task,
        Variable,
        Constant
    }
}
