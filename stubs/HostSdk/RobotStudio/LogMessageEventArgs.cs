// Stand-in for the host program's SDK: the message carried by Logger.LogMessageAdded.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class LogMessageEventArgs : EventArgs
    {
        public LogMessageEventArgs(LogMessage message)
        {
            Message = message;
        }

        public LogMessage Message { get; private set; }
    }
}
