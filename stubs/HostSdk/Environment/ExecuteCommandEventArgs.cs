// Stand-in for the host program's SDK: arguments of a command's ExecuteCommand event.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);

    public class ExecuteCommandEventArgs : EventArgs
    {
        public ExecuteCommandEventArgs(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
