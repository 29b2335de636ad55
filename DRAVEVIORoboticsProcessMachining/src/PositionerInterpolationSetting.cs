/*
 * Serializable settings for a positioner interpolation, holding a strategy type and three
 * candidate values. formateCurrent copies into CurrentValue the value chosen by type: 0 fixed, 1
 * position, 2 orientation. Any other type leaves CurrentValue unchanged. The copy constructor and
 * Clone carry over the type, the three values, and the inherited name, setting type and current
 * value.
 */
using System;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// PositionerInterpolationSetting object
    /// </summary>
    [Serializable()]
    public class PositionerInterpolationSetting : ExtAxisInterplationSetting
    {
        /// <summary>
        /// int
        /// </summary>
        public int type;
        /// <summary>
        /// double
        /// </summary>
        public double FixedValue;
        /// <summary>
        /// double
        /// </summary>
        public double PositionValue;
        /// <summary>
        /// double
        /// </summary>
        public double orientationValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public PositionerInterpolationSetting()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public PositionerInterpolationSetting(string name)
        {
            // Only this constructor tags the setting as POSITIONER; the parameterless one leaves
            // SettingType as the base class sets it.
            this.SettingType = DRAVEVIO.Robotics.Process.Machining.SettingType.POSITIONER;
            this.Name = name;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="oldConfig"></param>
        public PositionerInterpolationSetting(PositionerInterpolationSetting oldConfig)
        {
            this.type = oldConfig.type;
            this.SettingType = oldConfig.SettingType;
            this.CurrentValue = oldConfig.CurrentValue;
            this.FixedValue = oldConfig.FixedValue;
            this.PositionValue = oldConfig.PositionValue;
            this.orientationValue = oldConfig.orientationValue;
            this.Name = oldConfig.Name;
        }
        /// <summary>
        /// formateCurrent
        /// </summary>
        public void formateCurrent()
        {
            // Example: type 1 with PositionValue 45 sets CurrentValue to 45.
            if (this.type == 0)
            {
                this.CurrentValue = this.FixedValue;
            }
            else if (this.type == 1)
            {
                this.CurrentValue = this.PositionValue;
            }
            else if (this.type == 2)
            {
                this.CurrentValue = this.orientationValue;
            }
        }
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override ExtAxisInterplationSetting Clone()
        {
            // The copy is a new object, so later edits to it do not affect the original's fields.
            return new PositionerInterpolationSetting(this);
        }
    }
}
