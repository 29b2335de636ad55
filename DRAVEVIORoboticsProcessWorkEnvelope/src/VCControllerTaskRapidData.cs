/*
 * Bundles a controller, one of its tasks and a RAPID data item into one object with read-write
 * properties, so the three references can be passed around together. It also defines three small
 * enums for robot kind, vector kind (position or orientation) and step kind (length or angle).
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers.Discovery;
using System.Diagnostics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// A rapid controller, task and rapid data holder for VC controller
    /// </summary>
    public class VCControllerTaskRapidData
    {
        /// <summary>
        /// These three fields are set by the constructor or the setters, and nothing in the class
        /// keeps them consistent with each other.
        /// </summary>
        private DRAVEVIO.Robotics.Controllers.Controller m_vcController;
        private DRAVEVIO.Robotics.Controllers.RapidDomain.Task m_vcTask;
        private DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData m_vcRapidData;

        /// <summary>
        /// The constructor stores each argument as given. It does not check for null or that the
        /// task and data belong to the controller.
        /// </summary>
        public VCControllerTaskRapidData(DRAVEVIO.Robotics.Controllers.Controller controller, DRAVEVIO.Robotics.Controllers.RapidDomain.Task task, DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData rapidData)
        {
            m_vcController = controller;
            m_vcTask = task;
            m_vcRapidData = rapidData;
        }

        /// <summary>
        /// Each property reads and writes the field the constructor set, so a later set replaces
        /// the constructed reference.
        /// </summary>
        public DRAVEVIO.Robotics.Controllers.Controller VC_Controller
        {
            get
            {
                return m_vcController;
            }
            set
            {
                m_vcController = value;
            }
        }

        public DRAVEVIO.Robotics.Controllers.RapidDomain.Task VC_Task
        {
            get
            {
                return m_vcTask;
            }
            set
            {
                m_vcTask = value;
            }
        }

        public DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData VC_RapidData
        {
            get
            {
                return m_vcRapidData;
            }
            set
            {
                m_vcRapidData = value;
            }
        }
    }

    /// <summary>
    /// Defines different kinds of robot types.
    /// </summary>
    public enum eRobotType
    {
        /// <summary>
        /// With no explicit values, the members are numbered 0, 1 and 2 in order. eStandard, as 0,
        /// is the default for an unset field of this type.
        /// </summary>
        eStandard,
        eHLW_paint,
        ePalletizer
    }

    /// <summary>
    /// Defines Userctrl vector type: position or orientation.
    /// </summary>
    public enum eUCVector3Type
    {
        /// <summary>
        /// ePosition is 0, so an unset value of this type reads as a position.
        /// </summary>
        ePosition,
        eOrientation
    }

    /// <summary>
    /// Defines if a step/increment is related to linear motion or rotational motion
    /// </summary>
    public enum eUCStepType
    {
        /// <summary>
        /// eLength is 0 and eAngle is 1. Reordering the members would change any stored numbers.
        /// </summary>
        eLength,
        eAngle
    }
}
