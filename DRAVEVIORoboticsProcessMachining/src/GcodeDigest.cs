/*
 * Holds a list of axis characters, a TCP mode flag and a list of integer sub-coordinates, which
 * the constructor starts empty and false.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GcodeDigest
    {
        public List<char> AxisList { get; set; }
        public bool TcpMode { get; set; }
        public List<int> SubCoords { get; set; }

        public GcodeDigest()
        {
            AxisList = new List<char>();
            TcpMode = false;
            SubCoords = new List<int>();
        }
    }
}
