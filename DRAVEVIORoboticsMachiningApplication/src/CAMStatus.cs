namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Whether a CAM object still matches the geometry it was computed from.
    /// </summary>
    public enum CAMStatus
    {
        Synchronized,
        // The geometry changed since the object was computed.
        Unsynchronized
    }
}
