namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// Outcome of solving a robot target. Stored by number (RobotTarget ProtoMember 2), so new
    /// members go at the end.
    /// </summary>
    public enum MotionErrorType
    {
        None = 0,
        /// <summary>The wrist centre is beyond the arm's reach.</summary>
        OutsideReach,
        /// <summary>Every solution has a joint outside its limits.</summary>
        OutOfJointLimits,
        /// <summary>Wrist (joint 5 near 0) or shoulder (wrist centre on axis 1) singularity.</summary>
        Singularity,
        /// <summary>A joint moves more than the allowed step from the previous target.</summary>
        LargeJointChange,
        WristFlip,
        Collision,
        /// <summary>Start, via and end of a circle are too close or in line to define it.</summary>
        CircleUncertain,
        /// <summary>Only the position (wrist centre) of the target is out of reach.</summary>
        OutOfReachPosition,
        OutOfReachOrientation,
        SingularityNearJoint5,
        SingularityNearJoint6,
        SingularityNearJoint56_0,
        InvalidConfig,
        InvalidJoint,
        KinProgram
    }
}
