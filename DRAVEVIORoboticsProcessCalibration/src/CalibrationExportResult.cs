using DRAVEVIO.Robotics.AppFx;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// Shows the read-only result text of a calibration export and a button that opens the
    /// export folder: the export result form of AppFx.
    /// </summary>
    public class CalibrationExportResult : FrmExportResult
    {
        public CalibrationExportResult(string text, string folder) : base(text, folder)
        {
        }
    }
}
