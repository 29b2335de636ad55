using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// The ranges of a line that were recognised (highlighted in the CNC check view), kept
    /// ascending by StartIndex whatever order they are added in.
    /// </summary>
    public class IndexRangeCollection : List<IndexRangeData>
    {
        public new void Add(IndexRangeData range)
        {
            int index = Count;
            while (index > 0 && this[index - 1].StartIndex > range.StartIndex)
            {
                index--;
            }
            Insert(index, range);
        }
    }
}
