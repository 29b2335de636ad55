using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// The ranges of a line that were recognised (highlighted in the CNC check view), in the order
    /// they were added.
    /// </summary>
    public class IndexRangeCollection : List<IndexRangeData>
    {
    }
}
