/*
 * Holds one process-wide CNCCodeParser so that separate parts of the CAM conversion code can reach
 * the same parser through CAMConvertHandlers.Instance. The parser stays null until a caller
 * assigns it.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.Controllers;

    using System.Windows.Forms;
    using DRAVEVIO.Robotics.Process;
    using DRAVEVIO.Robotics.Process.UIControls;
    using DRAVEVIO.Robotics.Process.Machining;
    using DRAVEVIO.Robotics.Process.App;
    using DRAVEVIO.Robotics.Process.Calibration;
    using DRAVEVIO.Robotics.Controllers.MotionDomain;
    using DRAVEVIO.Robotics.Process.Motion;
    using DRAVEVIO.Robotics.Process.Simulation;
    using DRAVEVIO.Robotics.Process.PathEdit;
    using DRAVEVIO.Robotics.Process.ToolBuilder;
    using DRAVEVIO.Robotics.Process.WorkEnvelope;

    public class CAMConvertHandlers
    {
        /// <summary>
        /// This instance is created eagerly when the class is first used. Together with the private
        /// constructor, it makes Instance the only way to obtain a CAMConvertHandlers.
        /// </summary>
        private static CAMConvertHandlers instance = new CAMConvertHandlers();
        private CAMConvertHandlers()
        {

        }

        /// <summary>
        /// Every user of Instance shares this parser, so replacing it affects all callers. No
        /// default parser is created.
        /// </summary>
        public CNCCodeParser Parser { get; set; }
        public static CAMConvertHandlers Instance
        {
            get
            {
                return instance;
            }
        }
    }

}
