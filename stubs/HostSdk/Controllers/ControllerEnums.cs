// Stand-in for the host program's SDK: controller modes and states.
namespace DRAVEVIO.Robotics.Controllers
{
    public enum ControllerOperatingMode
    {
        Auto,
        ManualReducedSpeed
    }

    public enum Level
    {
        Auto,
        ManualReducedSpeed
    }

    public enum ControllerState
    {
        MotorsOff,
        MotorsOn
    }

    public enum ExecutionStatus
    {
        Running,
        Stopped
    }
}
