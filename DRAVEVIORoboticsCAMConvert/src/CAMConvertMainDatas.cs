/*
 * Holds the parameter objects shared across the conversion steps: a robot group, a tool setup and
 * a five-axis kinematics parameter set, all kept in one lazily created instance reached through
 * Instance. Each field starts as a fresh default object. Every property hands out and replaces the
 * stored reference directly, so callers edit the same shared objects. The Instance setter lets any
 * object, or null, take the place of the shared one.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// This class records all steps' parameter values.
    /// Singleton
    /// </summary>
    [Serializable]
    public class CAMConvertMainDatas
    {
        #region member Private

        /// <summary>
        /// Shared by every caller of Instance; if the setter stores null, the next read builds a
        /// new instance with default fields.
        /// </summary>
        private static CAMConvertMainDatas _instance = null;

        private RobotGroup _robotGroup = new RobotGroup();
        private ToolSetup _toolSetup = new ToolSetup();
        private Kin5AxisParam _kin5AxisParam = new Kin5AxisParam();
        #endregion

        #region Constructors

        // Private constructor
        private CAMConvertMainDatas()
        {
        }

        #endregion

        #region member Public

        /// <summary>
        /// member Singleton
        /// </summary>
        public static CAMConvertMainDatas Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CAMConvertMainDatas();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Robot Group
        /// </summary>
        public RobotGroup RobotGroupRoot
        {
            get
            {
                return _robotGroup;
            }
            set
            {
                _robotGroup = value;
            }
        }

        /// <summary>
        /// Tool Setup
        /// </summary>
        public ToolSetup ToolSetup
        {
            get
            {
                return _toolSetup;
            }
            set
            {
                _toolSetup = value;
            }
        }

        public Kin5AxisParam Kin5AxisParam
        {
            get
            {
                return _kin5AxisParam;
            }
            set
            {
                _kin5AxisParam = value;
            }
        }

        #endregion
    }
}
