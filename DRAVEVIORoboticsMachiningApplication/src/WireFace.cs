using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// One piece of a feature curve: a wire (a body of its own, held by the geometry container).
    /// </summary>
    public class WireFace
    {
        public WireFace(Wire wire)
        {
            Wire = wire;
        }

        public Wire Wire { get; private set; }
    }
}
