using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// The tool whose TCP lengthens the robot's reach in the work envelope.
    /// </summary>
    public class WS_Tool
    {
        public WS_Tool(RsToolData toolData)
        {
            RsToolData = toolData;
        }

        public RsToolData RsToolData { get; private set; }
    }
}
