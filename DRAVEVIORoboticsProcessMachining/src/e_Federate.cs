namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Feed mode of the CNC program: G93 inverse time, G94 per minute, G95 per revolution.
    /// </summary>
    public enum e_Federate
    {
        E_FEDERATE_G93 = 0,
        E_FEDERATE_G94 = 1,
        E_FEDERATE_G95 = 2
    }
}
