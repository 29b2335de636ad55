namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Spindle state of the CNC program (M3 clockwise, M4 counterclockwise, M5 stop).
    /// </summary>
    public enum e_Spindle
    {
        E_SPINDLE_CW = 0,
        E_SPINDLE_CCW = 1,
        E_SPINDLE_STOP = 2
    }
}
