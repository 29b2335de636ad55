// Stand-in for the host program's SDK: a tool data a tool mechanism brings (name and TCP on the tool).
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class ToolDataInfo
    {
        public ToolDataInfo(string name, Matrix4 frame)
        {
            Name = name;
            Frame = frame;
        }

        public string Name { get; private set; }

        public Matrix4 Frame { get; private set; }
    }
}
