// Stand-in for the host program's SDK: how an open undo step is cancelled.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public enum CancelUndoStepType
    {
        // Undoes the step's changes and drops the step.
        Rollback = 0,
        // Drops the step and keeps its changes.
        Keep = 1
    }
}
