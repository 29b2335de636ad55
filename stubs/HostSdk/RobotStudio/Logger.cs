// Stand-in for the host program's SDK: the host's output log; keeps the messages and tells a host window about each.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class Logger
    {
        private static readonly List<LogMessage> _messages = new List<LogMessage>();

        // Raised with each message added; the host's output list subscribes.
        public static event EventHandler<LogMessageEventArgs> LogMessageAdded;

        public static IList<LogMessage> Messages
        {
            get { lock (_messages) { return _messages.ToArray(); } }
        }

        public static void AddMessage(string text)
        {
            AddMessage(new LogMessage(text));
        }

        public static void AddMessage(LogMessage message)
        {
            lock (_messages)
            {
                _messages.Add(message);
            }
            EventHandler<LogMessageEventArgs> handler = LogMessageAdded;
            if (handler != null)
            {
                handler(null, new LogMessageEventArgs(message));
            }
        }
    }
}
