using System;
using DRAVEVIO.Robotics.Math;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// TRollSettingObj
    /// </summary>
    [Serializable()]
    public class ToolRollSetting
    {
        /// <summary>
        /// ToolRollInterpolationType
        /// </summary>
        public ToolRollInterpolationType Type = ToolRollInterpolationType.Z_AXIS_ROTATION;

        /// <summary>
        /// indicates if the NoZRotation property is set to true(no edge required) or not
        /// </summary>
        public bool NoZRotation = false;
        /// <summary>
        /// double
        /// </summary>
        public double AngleZ = 180;

        /// <summary>
        ///  storage of mat before translation to refer to first point of edge
        /// </summary>
         [NonSerialized()]
         [XmlIgnore]
        public Matrix4 FirstMatInWobj0;

        /// <summary>
        /// save the info of first point of edge in Mat to help to restore when reopened the program
        /// </summary>
        public string FirstMatInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        public ToolRollSetting() { }
        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="oldConfig"></param>
        public ToolRollSetting(ToolRollSetting oldConfig)
        {
            // The matrix is copied too, though it is not serialized.
            this.Type = oldConfig.Type;
            this.NoZRotation = oldConfig.NoZRotation;
            this.AngleZ = oldConfig.AngleZ;
            this.FirstMatInWobj0 = oldConfig.FirstMatInWobj0;
            this.FirstMatInfo = oldConfig.FirstMatInfo;
        }
        /// <summary>
        /// Clone copies by value through the copy constructor.
        /// </summary>
        public ToolRollSetting Clone()
        {
            return new ToolRollSetting(this);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool Equals(ToolRollSetting setting)
        {
            // FirstMatInWobj0 is left out, so settings restored from FirstMatInfo compare equal. A
            // null argument throws.
            return (this.Type == setting.Type && this.NoZRotation == setting.NoZRotation && this.AngleZ.Equals(setting.AngleZ) && this.FirstMatInfo == setting.FirstMatInfo);
        }
    }
}
