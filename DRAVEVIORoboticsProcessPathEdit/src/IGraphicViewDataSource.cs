using System.Drawing;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Supplies the axes and the lines a LineGraphView draws. Axis ticks come as comma-separated
    /// numbers, e.g. "0, 10, 20"; the first and last tick give the axis range.
    /// </summary>
    public interface IGraphicViewDataSource
    {
        void AxisUnits(LineGraphView graphView, out string xUnit, out string yUnit);

        void AxisInfo(LineGraphView graphView, out string xAxis, out string yAxis);

        int NumberOfLines(LineGraphView graphView);

        /// <summary>
        /// One line: its description, pen (null: a default pen), point names, x and y values and
        /// which points are key nodes (null: none).
        /// </summary>
        void LineInfo(LineGraphView graphView, int line, out string desc, out Pen pen, out string[] xNames,
            out double[] xValues, out double[] yValues, out bool[] keyNodeFlags);
    }
}
