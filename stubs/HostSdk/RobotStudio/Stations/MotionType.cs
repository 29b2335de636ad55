// Stand-in for the host program's SDK: kind of motion of a move instruction.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum MotionType
    {
        Joint,
        Linear,
        Circular,
        Absolute
    }
}
