namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// A range of character indices in a line of text, both ends included.
    /// </summary>
    public class IndexRangeData
    {
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }

        public IndexRangeData(int startIndex, int endIndex)
        {
            StartIndex = startIndex;
            EndIndex = endIndex;
        }

        /// <summary>
        /// Number of characters in the range, e.g. 9..12 gives 4.
        /// </summary>
        public int IndexLength
        {
            get { return EndIndex - StartIndex + 1; }
        }
    }
}
