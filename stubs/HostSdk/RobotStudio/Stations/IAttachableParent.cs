// Stand-in for the host program's SDK: marks objects other objects can be attached to.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public interface IAttachableParent
    {
    }
}
