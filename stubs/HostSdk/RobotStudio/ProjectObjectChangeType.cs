// Stand-in for the host program's SDK: kinds of project object changes.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public enum ProjectObjectChangeType
    {
        Added,
        Modify,
        // Same change as Modify: callers test either name.
        Changed = Modify,
        // Raised once the object has been taken out of its container (its Parent is null then).
        Deleting
    }
}
