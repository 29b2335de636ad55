namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Error masks of a simulated point. LINEAR is the flag of the target's own collision (the
    /// collision line of the target bar); the caller marks the robot target as colliding when the
    /// point carries it.
    /// </summary>
    public static class SimPointError
    {
        public const ErrorType LINEAR = ErrorType.Collision;
    }
}
