// Stand-in for the host program's SDK: outcome of a forward kinematics calculation.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum ForwardKinematicsResult
    {
        Success,
        // A joint value lies outside its limits (the pose is still calculated).
        OutOfLimits,
        // The number of joint values does not match the mechanism.
        InvalidJointCount
    }
}
