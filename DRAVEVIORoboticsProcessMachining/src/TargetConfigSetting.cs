/*
 * Holds per-target configuration for a robot and up to six external axes: robot config, tool roll
 * settings, one angle and one active flag per external axis, and one interpolation setting per
 * slot. `UpdateExAxis` rebuilds the flags, angles and slot settings from the positioner and track
 * units. `CopyFrom` and `Clone` make deep copies of the config, roll settings and slot settings.
 * The class is `[Serializable]`, so all private fields are part of its serialized form.
 */
using System;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class TargetConfigSetting
    {
        /// <summary>
        /// Fixed at six entries. Setters copy into this array and never replace it, so callers that
        /// hold the getter's array see later changes.
        /// </summary>
        private double[] _ExAngles = new double[kExternalAxisCount];
        private Boolean[] _ExFlags = new Boolean[kExternalAxisCount];
        private const int kExternalAxisCount = 6;
        private RobotConfig _RobotConfig;
        private ToolRollSetting _AxisSettings;
        private ExtAxisInterplationSetting[] _exAxisSetting;

        public Boolean Inherit;

        public double[] ExAngle
        {
            get { return _ExAngles; }
            set
            {
                // The value must have at least six elements, and any extra elements are ignored.
                for (int i = 0; i < kExternalAxisCount; i++)
                {
                    _ExAngles[i] = value[i];
                }
            }
        }

        public Boolean[] ExFlags
        {
            get { return _ExFlags; }
            set
            {
                for (int i = 0; i < kExternalAxisCount; i++)
                {
                    _ExFlags[i] = value[i];
                }
            }
        }

        public TargetConfigSetting()
        {
            // Starts with six empty slots. Slot 0 is for the positioner and slots from 1 on are
            // for track joints.
            ExAxisSetting = new ExtAxisInterplationSetting[kExternalAxisCount];
            for (int i = 0; i < ExAxisSetting.Length; i++)
            {
                ExAxisSetting[i] = null;
            }
        }

        public TargetConfigSetting(TargetConfigSetting setting)
        {
            // Field initializers have already created the angle and flag arrays, so `CopyFrom`
            // only fills them.
            CopyFrom(setting);
        }
        
        /// <summary>
        /// `exAxisList` must have at least two entries: index 0 is the positioner unit and index 1
        /// the track unit, and either may be null. Logical axis numbers start at 7 for external
        /// axes, so subtracting 7 gives the array index: logical axis 9 maps to index 2.
        /// </summary>
        public void UpdateExAxis(RsMechanicalUnit[] exAxisList)
        {
            for (int i = 0; i < kExternalAxisCount; i++)
            {
                ExFlags[i] = false;  //false if axis not active or does not exist, true if axis does exist and is active
                ExAngle[i] = 0; //zero value out axis values.
            }
            if(ExAxisSetting == null || ExAxisSetting.Length != kExternalAxisCount) //If setting.ExAxisSetting is null or if the lenght does not equals to kExternalAxisCount, create a empty ExtAxisInterplationSetting array of kExternalAxisCount lenght.
            {
                ExAxisSetting = new ExtAxisInterplationSetting[kExternalAxisCount]; 
                for (int i = 0; i < ExAxisSetting.Length; i++)
                {
                    ExAxisSetting[i] = null;
                }
            }
            RsMechanicalUnit axis;
            if (exAxisList[0] != null)  //positoner
            {
                axis = exAxisList[0];
                string pName = axis.Mechanism.Name;
                // Only the positioner's first logical axis is flagged and checked.
                int axisNum = axis.GetLogicalAxis()[0] - 7;
                if (axisNum >= 0 && axisNum < ExAngle.Length && ExAngle[axisNum] == RobotTarget.INVALID_EXAXIS_VALUE)
                {
                    ExAngle[axisNum] = 0;
                }
                ExFlags[axisNum] = true;
                //check if positioner exists already
                if (ExAxisSetting[0] == null)
                {
                    ExAxisSetting[0] = new PositionerInterpolationSetting(pName);
                }
            }
            else
                ExAxisSetting[0] = null;

            if (exAxisList[1] != null) //track
            {
                axis = exAxisList[1];
                int[] axises = axis.GetLogicalAxis();
                for (int i = 0; i < axises.Length; i++)
                {
                    // Joint i of the track goes into slot 1+i. For a track on logical axes 7 and
                    // 8, flags 0 and 1 are set, and slots 1 and 2 get settings for joints 0 and 1.
                    int index = 1 + i;
                    string jointName = RAHelper.GetJointName(axis, i);
                    if (axises[i] - 7 >= 0 && axises[i] - 7 < ExFlags.Length)
                    {
                        ExFlags[axises[i] - 7] = true;
                    }
                    // A slot is replaced only when it is empty or belongs to a differently named
                    // joint, so matching settings are kept.
                    if (ExAxisSetting[index] == null || ExAxisSetting[index].Name != jointName)
                    {
                        TrackInterpolationSetting tSetting = new TrackInterpolationSetting(jointName, i, axises[i] - 7);
                        ExAxisSetting[index] = tSetting;                        
                    }
                }
            }
            else
                ExAxisSetting[1] = null;
        }

        public TargetConfigSetting Clone()
        {
            return new TargetConfigSetting(this);
        }

        public void CopyFrom(TargetConfigSetting setting)
        {
            Inherit = setting.Inherit;
            // Reading through the getters creates defaults when the source fields are null, so
            // `Clone` is never called on null.
            Config = setting.Config.Clone();
            AxisSettings = setting.AxisSettings.Clone();
            for (int i = 0; i < setting.ExAngle.Length; i++)
            {
                ExAngle[i] = setting.ExAngle[i];
            }
            for (int i = 0; i < setting.ExFlags.Length; i++)
            {
                ExFlags[i] = setting.ExFlags[i];
            }
            ExAxisSetting = new ExtAxisInterplationSetting[kExternalAxisCount];
            for (int i = 0; i < ExAxisSetting.Length; i++)
            {
                // Each non-null slot is cloned. A null or short source array leaves the remaining
                // slots null.
                if (setting.ExAxisSetting != null && i < setting.ExAxisSetting.Length && setting.ExAxisSetting[i] != null)
                {
                    ExAxisSetting[i] = setting.ExAxisSetting[i].Clone();
                }
                else
                {
                    ExAxisSetting[i] = null;
                }
            }
        }
        
        public RobotConfig Config
        {
            get
            {
                // Created on first read. Setting null makes the next read return a fresh default.
                if (_RobotConfig == null)
                {
                    _RobotConfig = new RobotConfig();
                }
                return _RobotConfig;
            }
            set { _RobotConfig = value; }
        }

        public ToolRollSetting AxisSettings
        {
            get
            {
                if (_AxisSettings == null)
                {
                    _AxisSettings = new ToolRollSetting();
                }
                return _AxisSettings;
            }
            set { _AxisSettings = value; }
        }

        public ExtAxisInterplationSetting[] ExAxisSetting
        {
            get { return _exAxisSetting; }
            set { _exAxisSetting = value; }
        }
    }
}
