namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// Base of the external axis interpolaters: each one computes the value of one external axis
    /// (slot ExternalAxisIndex of a target's ExAxisValues) along a tool path.
    /// </summary>
    public abstract class ExAxisInterpolater
    {
        public int ExternalAxisIndex { get; set; }
    }
}
