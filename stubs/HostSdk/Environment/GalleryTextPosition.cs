// Stand-in for the host program's SDK: where a gallery item's caption sits.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public enum GalleryTextPosition
    {
        Below,
    }
}
