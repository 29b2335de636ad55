namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// Settings of a linear track for TranslateOriginMat2Wobj0LinearTrack (millimetres): which
    /// track joint carries the robot, how its value follows the path and the offsets used.
    /// </summary>
    public class LinearTrackInterpolater : ExAxisInterpolater
    {
        public LinearTrackInterpolater()
        {
            Mode = LinearTrackInterpolationMode.FixedValue;
        }

        /// <summary>
        /// Joint of the track mechanism (0 = X of the track frame, 1 = Y, 2 = Z).
        /// </summary>
        public int JointIndex { get; set; }

        public LinearTrackInterpolationMode Mode { get; set; }

        /// <summary>
        /// FixedValue: the track value; DistanceMapping: the distance added to the tool position.
        /// </summary>
        public double TrackOffset { get; set; }

        /// <summary>
        /// GantryMotionProjection: track value at the lowest and highest point of the path along the track.
        /// </summary>
        public double FirstTargetOffset { get; set; }

        public double LastTargetOffset { get; set; }

        /// <summary>
        /// GantryMotionProjection: back-and-forth moves no longer than this hold the track still.
        /// </summary>
        public double ReturnValve { get; set; }
    }
}
