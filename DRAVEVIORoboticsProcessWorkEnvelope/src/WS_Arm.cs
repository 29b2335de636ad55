namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// One arm of a robot in its vertical plane at zero joints (metres, robot base frame).
    /// See WS_Robot for what each arm measures.
    /// </summary>
    public class WS_Arm
    {
        /// <summary>
        /// Reach along the arm: upwards (Z) for the upright arms 0 and 1, forwards (X) for the others.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// How far the arm's first axis stands ahead of the robot base (X).
        /// </summary>
        public double Offset_x { get; set; }

        /// <summary>
        /// How far the arm's far end stands above its first axis, across a forward arm (Z); zero
        /// for the upright arms, whose rise is their Length.
        /// </summary>
        public double Offset_z { get; set; }
    }
}
