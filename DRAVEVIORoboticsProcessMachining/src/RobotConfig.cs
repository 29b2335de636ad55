using System;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// robot configuration
    /// </summary>
    [Serializable]
    public class RobotConfig
    {
        /// <summary>
        /// config value
        /// </summary>
        public int[] config = new int[3]; //cf1, cf4, cfx
        /// <summary>
        /// Constructor
        /// </summary>
        public RobotConfig()
        {
            this.config[0] = 0;
            this.config[1] = 0;
            this.config[2] = 0;
        }
        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="oldConfig"></param>
        public RobotConfig(RobotConfig oldConfig)
        {
            // Copies values into a new array so the clone does not share the one it was copied
            // from.
            this.config[0] = oldConfig.config[0];
            this.config[1] = oldConfig.config[1];
            this.config[2] = oldConfig.config[2];
        }
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public RobotConfig Clone()
        {
            return new RobotConfig(this);
        }
    }
}
