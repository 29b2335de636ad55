/*
 * Declares the contract through which a GraphicView pulls what it plots: axis names and units, a
 * line count, and each line's pen and data arrays. It also declares delegates for pushing data,
 * refreshing the UI and saving settings; the last takes its TargetConfigSetting by ref, so a
 * handler can change the caller's copy.
 */
using System.Security.AccessControl;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations.RobotSelection;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.AppFx
{
    /// <summary>
    /// 几何位置变化的界面显示
    /// </summary>
    public delegate void SetDatas(double step, double[] datas, int[] validCount);

    /// <summary>
    /// 仿真过程中进行界面显示
    /// </summary>
    public interface IGraphicViewDataSource
    {
        void AxisUnits(GraphicView graphView, out string xUnit, out string yUnit);
        void AxisInfo(GraphicView graphView,
                      out string xAxis, out string xAxisLiteral,
                      out string yAxis, out string yAxisLiteral);
        int NumberOfLines(GraphicView graphView);
        /// <summary>
        /// Each call describes one curve with paired x and y value arrays, and keyNodeFlags marks
        /// its key points.
        /// </summary>
        void LineInfo(GraphicView graphView, int line,
                      out string desc, out System.Drawing.Pen pen,
                      out double[] xValues, out double[] yValues, out bool[] keyNodeFlags);
    }

    /// <summary>
    /// Update the UI if any analysis-setting changed  
    /// </summary>
    public delegate void UIUpdate();

    /// <summary>
    /// Update the dialog with current config
    /// </summary>
    public delegate void SaveSettings(ref TargetConfigSetting config);
}
