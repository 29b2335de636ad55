// Stand-in for the host program's SDK: the quantities the host's input controls can label.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public enum BuiltinQuantity
    {
        None,
        Length,
        Angle
    }
}
