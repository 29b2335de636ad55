namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// The options the work envelope is built with: the wrist pose whose reach is swept, and an
    /// optional range of axis 1 (radians) instead of its joint limits.
    /// </summary>
    public class WS_Limit
    {
        public WS_Limit()
        {
            // The envelope of the tool centre point with the wrist stretched out, over axis 1's limits.
            WristHorizontal = true;
        }

        /// <summary>
        /// The wrist held in line with the forearm: the reach includes the wrist and the tool.
        /// </summary>
        public bool WristHorizontal { get; set; }

        /// <summary>
        /// The wrist pointing down: the reach ends at the wrist centre and the envelope is lowered
        /// by the wrist and tool length.
        /// </summary>
        public bool WristDown { get; set; }

        public bool Axis1Limited { get; set; }

        public double Axis1Start { get; set; }

        public double Axis1End { get; set; }
    }
}
