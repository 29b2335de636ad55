// Stand-in for the host program's SDK: marks objects that can be attached to a parent and then move with it.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public interface IAttachableChild
    {
    }
}
