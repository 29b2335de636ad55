using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// An event run before or after a robot instruction (RobotInstructionNode.Pre_Events and
    /// Post_Events). Projects saved before 2021.2 lack these lists; the updater fills them in.
    /// </summary>
    [Serializable]
    public class PathEvent
    {
    }
}
