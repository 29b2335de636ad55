// Stand-in for the host program's SDK: an object that holds graphic components.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public interface IHasGraphicComponents
    {
        GraphicComponentCollection GraphicComponents { get; }
    }
}
