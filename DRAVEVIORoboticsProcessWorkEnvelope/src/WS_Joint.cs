namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// The limits of one robot joint (radians for rotating joints).
    /// </summary>
    public class WS_Joint
    {
        public double Upper { get; set; }

        public double Lower { get; set; }
    }
}
