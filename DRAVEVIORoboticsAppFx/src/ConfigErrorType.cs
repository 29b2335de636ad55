/*
 * Enumerates robot configuration errors, numbering each singularity by the joint it names, with
 * zero for none.
 */
using System.Security.AccessControl;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations.RobotSelection;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.AppFx
{
    // 机器人配置错误类型
    internal enum ConfigErrorType
    {
        NONE = 0,
        /// <summary>
        /// Values skip 1 and 4, so casting those ints yields unnamed values.
        /// </summary>
        SINGULARITY_J2 = 2,
        SINGULARITY_J3 = 3,
        SINGULARITY_J5 = 5
    }
}
