/*
 * Holds one external-axis interpolation setting as a type tag, a name and a current value, and
 * compares settings by all three.
 */
using System;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// XmlInclude lets XmlSerializer read and write the two listed subclasses where this base type
    /// is declared.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TrackInterpolationSetting))]
    [XmlInclude(typeof(PositionerInterpolationSetting))]
    public class ExtAxisInterplationSetting
    {
        public SettingType SettingType;
        public string Name = String.Empty;
        public double CurrentValue;
        public virtual ExtAxisInterplationSetting Clone()
        {
            return null;
        }

        /// <summary>
        /// This is an overload rather than an override of object.Equals, so collections and == keep
        /// reference equality.
        /// </summary>
        public bool Equals(ExtAxisInterplationSetting setting)
        {
            return SettingType == setting.SettingType && CurrentValue == setting.CurrentValue && Name == setting.Name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
