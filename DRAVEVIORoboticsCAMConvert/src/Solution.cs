/*
 * Defines the serializable nodes of a robot conversion setup; each derives from Investor and sets
 * its starting NodeStatus in its constructor. RobotProperty builds one instance of each child node
 * plus a calibration collection, so a new RobotProperty starts fully populated. FileSettings and
 * ExportConfig keep no data of their own. They read and write through the UICAMConverterSettings
 * and UIItems singletons, so every instance shares the same values and a write through one is seen
 * by all.
 */
using System;
using System.Windows.Forms;
using Investor = DRAVEVIO.Robotics.CAMConvert.Investor;
using static DRAVEVIO.Robotics.CAMConvert.Resources;
using Image = System.Drawing.Image;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.ToolBuilder;

namespace DRAVEVIO.Robotics.CAMConvert
{    
    [Serializable]
    public class RobotProperty : Investor
    {
        public FileSettings Files;
        public Robot_Config RobotConfig;
        public ExportConfig ExportConfig;
        public Target_Config TargetconfigSettings;
        public ToolNode ToolSetup;
        /// <summary>
        /// Every member is created here, so none starts null; the calibration collection is
        /// assigned through its property setter rather than the backing field.
        /// </summary>
        public RobotProperty()
        {
            this.Files = new FileSettings();
            this.RobotConfig = new Robot_Config();
            this.ExportConfig = new ExportConfig();
            this.TargetconfigSettings = new Target_Config();
            this.ToolSetup = new ToolNode();
            CalibrationCollection = new DRAVEVIO.Robotics.Process.Calibration.CCCalibrationCollection();
        }
        private DRAVEVIO.Robotics.Process.Calibration.CCCalibrationCollection _calibrationCollection;
        /// <summary>
        /// The getter creates a collection on first read when the backing field is null, so setting
        /// null does not make later reads return null; a fresh empty collection takes its place
        /// instead.
        /// </summary>
        public DRAVEVIO.Robotics.Process.Calibration.CCCalibrationCollection CalibrationCollection
        {
            get
            {
                if (_calibrationCollection == null)
                {
                    _calibrationCollection = new DRAVEVIO.Robotics.Process.Calibration.CCCalibrationCollection();
                }
                return _calibrationCollection;
            }

            set
            {
                _calibrationCollection = value;
            }
        }
    }

    [Serializable]
    public class FileSettings : Investor
    {
        public string GcoderuleFileName
        {
            get { return UICAMConverterSettings.Instance.GCodeTemplateFileName; }
            set { UICAMConverterSettings.Instance.GCodeTemplateFileName = value; }
        }
        /// <summary>
        /// Reads the template file name of the same generator that ExportConfig.Rapid exposes, so
        /// replacing Rapid changes what this property returns.
        /// </summary>
        public string ExportruleFileName
        {
            get { return UIItems.Instance.Generator.TemplateFileName; }
            set { UIItems.Instance.Generator.TemplateFileName = value; }
        }
        public FileSettings()
        {
            Status = NodeStatus.Right;
        }
    }

    [Serializable]
    public class Robot_Config : Investor
    {
        private StationSetting _Robotconfig;
        /// <summary>
        /// Read-only: the StationSetting is created once in the constructor, so callers can change
        /// its contents but cannot replace it.
        /// </summary>
        public StationSetting Robotconfig
        {
            get { return _Robotconfig; }
        }
        public Robot_Config()
        {
            _Robotconfig = new StationSetting();
            Status = NodeStatus.Right;
        }
    }


    [Serializable]
    public class ExportConfig : Investor
    {
        public DRAVEVIO.Robotics.Process.Machining.RapidGenerator Rapid
        {
            get { return UIItems.Instance.Generator; }
            set { UIItems.Instance.Generator = value; }
        }
        public ExportConfig()
        {
            Status = NodeStatus.Right;
        }
    }

    [Serializable]
    public class Target_Config : Investor
    {
        public TargetConfigSetting Settings;
        public Target_Config()
        {
            Settings = new TargetConfigSetting();
            Status = NodeStatus.Inherit;
            Settings.Inherit = true;
        }
        /// <summary>
        /// Builds Settings from oldSettings through the one-argument TargetConfigSetting
        /// constructor, then sets Inherit to true afterwards, so whatever Inherit value oldSettings
        /// held is overridden, as in the parameterless constructor.
        /// </summary>
        public Target_Config(TargetConfigSetting oldSettings)
        {
            Settings = new TargetConfigSetting(oldSettings);
            Status = NodeStatus.Inherit;
            Settings.Inherit = true;
        }
    }

    [Serializable]
    public class ToolNode : Investor
    {
        public string Name = string.Empty;
        public ToolNode()
        {
            Status = NodeStatus.None;
        }
    }

    [Serializable]
    public class ToolPath : Investor
    {
        public ToolPath()
        {
            Status = NodeStatus.Right;
        }
    }

    [Serializable]
    public class RobotPath : Investor
    {
        public RobotPath()
        {
            Status = NodeStatus.None;
        }
    }
 
}
