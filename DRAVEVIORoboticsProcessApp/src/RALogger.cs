/*
 * Formats messages with string.Format and posts them to the RobotStudio Logger at a chosen
 * severity. Debug and Info both use Information, so their messages look alike in the log.
 */
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.App
{
    public class RALogger
    {
        private static void Log(LogMessageSeverity severity, string format, params object[] args)
        {
            // The format string follows string.Format rules even with no args, so text with
            // literal braces passed as the format throws FormatException.
            string msg = string.Format(format, args);
            Logger.AddMessage(new LogMessage(msg, severity));            
        }

        public static void Debug(string format, params object[] args)
        {
            Log(LogMessageSeverity.Information, format, args);
        }

        public static void Info(string format, params object[] args)
        {
            Log(LogMessageSeverity.Information, format, args);
        }

        public static void Warning(string format, params object[] args)
        {
            Log(LogMessageSeverity.Warning, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Log(LogMessageSeverity.Error, format, args);
        }       
    }
}
