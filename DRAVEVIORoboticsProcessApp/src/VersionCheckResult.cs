/*
 * Outcome codes for a version check: None is 0, followed by Succeed 1, Cancelled 2 and Timeout 3.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using WinForms = System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.App
{
    public enum VersionCheckResult
    {
        None = 0,
        Succeed,
        Cancelled,
        Timeout,
    }
}
