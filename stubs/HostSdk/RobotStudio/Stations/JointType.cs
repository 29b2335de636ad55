// Stand-in for the host program's SDK: kind of a mechanism joint.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum JointType
    {
        Undefined,
        // Turns about its axis (value in radians).
        Rotating,
        // Slides along its axis (value in metres).
        Prismatic,
        // Same motion as Prismatic: callers test either name.
        Linear = Prismatic
    }
}
