/*
 * Bundles the target-configuration and station settings with a tool for path conversion, along
 * with nested child settings. The tool field is excluded from binary serialization, and the
 * ToolData property is excluded from XML. When no tool is held, ToolData falls back to the current
 * task's active tool, so the value read can change with the station state.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;

using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// serialzations of these settings will be put in ProgramInfo.Settings
    /// caution of RsToolData Serialization issue
    /// </summary>
    [Serializable]
    public class PathConvertSettings
    {
        public TargetConfigSetting _targetConfigSettings;

        public StationSetting _robotConfigSettings;

        [NonSerialized]//to ingore RsToolData in binary serial, but it doesn't work for XmlIgnore, so...
        private RsToolData _toolData;
        [XmlIgnore]
        public RsToolData ToolData
        {
            get
            {
                if (_toolData != null)
                {
                    return _toolData;
                }
                else
                {
                    return StationEntity.GetCurrentTask().ActiveTool;
                }
            }
            set
            {
                _toolData = value;
            }
        }

        public List<PathConvertSettings> _childs = new List<PathConvertSettings>();

        public PathConvertSettings( TargetConfigSetting targetConfigSettings,
            StationSetting robotConfigSettings, RsToolData tool)
        {
            this._targetConfigSettings = targetConfigSettings;
            this._robotConfigSettings = robotConfigSettings;
            this._toolData = tool;
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. This one creates empty settings objects
        /// and leaves the tool null, so ToolData falls back to the active tool.
        /// </summary>
        public PathConvertSettings()
        {
            this._targetConfigSettings = new TargetConfigSetting();
            this._robotConfigSettings = new StationSetting();
        }
    }
}
