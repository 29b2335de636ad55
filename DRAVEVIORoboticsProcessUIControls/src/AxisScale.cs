namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// One tick of a UCGraph axis: the position on the axis and the text written there.
    /// </summary>
    public class AxisScale
    {
        public AxisScale(double value, string label)
        {
            Value = value;
            Label = label;
        }

        public double Value { get; private set; }

        public string Label { get; private set; }
    }
}
