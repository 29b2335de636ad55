namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// How the linear track value of each target is chosen; the values follow the strategy combo
    /// order of the target configuration page.
    /// </summary>
    public enum LinearTrackInterpolationMode
    {
        /// <summary>The track stays at one value (TrackOffset).</summary>
        FixedValue = 0,
        /// <summary>The track follows the tool along its joint, at the distance TrackOffset.</summary>
        DistanceMapping = 1,
        /// <summary>The path is projected on the track, mapped from FirstTargetOffset to LastTargetOffset.</summary>
        GantryMotionProjection = 2
    }
}
