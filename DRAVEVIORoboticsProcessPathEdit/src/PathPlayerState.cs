namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// State of the path player (UCPathPlayer): Idle at the start, Running while it steps along
    /// the path, Paused where a pause left it, Stopped after Stop until the next play.
    /// </summary>
    public enum PathPlayerState
    {
        Idle,
        Running,
        Paused,
        Stopped
    }
}
