// Stand-in for the host program's SDK: the frames held by a component.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class FrameCollection : ProjectObjectCollection<Frame>
    {
        internal FrameCollection(ProjectObject owner)
            : base(owner)
        {
        }
    }
}
