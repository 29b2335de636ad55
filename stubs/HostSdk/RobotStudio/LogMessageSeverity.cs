// Stand-in for the host program's SDK: severity of a log message.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public enum LogMessageSeverity
    {
        Information,
        Warning,
        Error
    }
}
