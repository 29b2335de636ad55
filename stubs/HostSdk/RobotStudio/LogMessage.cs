// Stand-in for the host program's SDK: one message for the host's output window.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class LogMessage
    {
        public LogMessage(string text)
            : this(text, string.Empty, LogMessageSeverity.Information)
        {
        }

        public LogMessage(string text, LogMessageSeverity severity)
            : this(text, string.Empty, severity)
        {
        }

        public LogMessage(string text, string category)
            : this(text, category, LogMessageSeverity.Information)
        {
        }

        public LogMessage(string text, string category, LogMessageSeverity severity)
        {
            Text = text;
            Category = category;
            Severity = severity;
            Time = DateTime.Now;
        }

        public string Text { get; private set; }

        public string Category { get; private set; }

        public LogMessageSeverity Severity { get; private set; }

        public DateTime Time { get; private set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Category)
                ? string.Format("{0} {1}: {2}", Time.ToString("HH:mm:ss"), Severity, Text)
                : string.Format("{0} {1} [{2}]: {3}", Time.ToString("HH:mm:ss"), Severity, Category, Text);
        }
    }
}
