using System;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Track Interpolation Setting
    /// </summary>
    [Serializable()]
    public class TrackInterpolationSetting : ExtAxisInterplationSetting
    {
        /// <summary>
        /// index of the track that the settings belong to (only handle one joint track)
        /// </summary>
        public int JointIndex { get; set; }

        /// <summary>
        /// the index of the joint list of TrackInfo.JointList
        /// </summary>
        public int ExternalAxisIndex { get; set; }
        /// <summary>
        /// LinearTrackInterpolationMode
        /// </summary>
        public LinearTrackInterpolationMode mode;
        /// <summary>
        /// double
        /// </summary>
        public double FixedValue;
        /// <summary>
        /// double
        /// </summary>
        public double DistanceValue;
        /// <summary>
        /// Repositioning before first targe
        /// </summary>
        public double StartDis;
        /// <summary>
        /// Repositioning before last targe
        /// </summary>
        public double EndDis;
        /// <summary>
        /// Repositioning before return targe
        /// </summary>
        public double ReturnValve;

        /// <summary>
        /// Constructor
        /// </summary>
        public TrackInterpolationSetting()
            : base()
        {
            // Defaults point at the first joint and first external axis slot.
            this.JointIndex = 0;
            this.ExternalAxisIndex = 0;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="jointIndexInTrack"></param>
        /// <param name="externalAxisIndex"></param>
        public TrackInterpolationSetting(string name, int jointIndexInTrack, int externalAxisIndex)
        {
            // SettingType is set here, but mode keeps its enum default.
            this.SettingType = DRAVEVIO.Robotics.Process.Machining.SettingType.TRACK;
            this.Name = name;
            this.JointIndex = jointIndexInTrack;
            this.ExternalAxisIndex = externalAxisIndex;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="oldConfig"></param>
        public TrackInterpolationSetting(TrackInterpolationSetting oldConfig)
        {
            // Copies every field including both indices, so a clone targets the same joint.
            this.mode = oldConfig.mode;
            this.SettingType = oldConfig.SettingType;
            this.CurrentValue = oldConfig.CurrentValue;
            this.FixedValue = oldConfig.FixedValue;
            this.DistanceValue = oldConfig.DistanceValue;
            this.StartDis = oldConfig.StartDis;
            this.EndDis = oldConfig.EndDis;
            this.ReturnValve = oldConfig.ReturnValve;
            this.Name = oldConfig.Name;
            this.JointIndex = oldConfig.JointIndex;
            this.ExternalAxisIndex = oldConfig.ExternalAxisIndex;
        }

        public override ExtAxisInterplationSetting Clone()
        {
            return new TrackInterpolationSetting(this);
        }

        public void formateCurrent()
        {
            switch (this.mode)
            {
                case LinearTrackInterpolationMode.FixedValue:
                    this.CurrentValue = this.FixedValue;
                    break;
                case LinearTrackInterpolationMode.DistanceMapping:
                    this.CurrentValue = this.DistanceValue;
                    break;
                // Auto position computes its offset elsewhere, so no stored value is used.
                case LinearTrackInterpolationMode.GantryMotionProjection:
                    {
                        this.CurrentValue = 0.0;
                        break;
                    }
                // Unknown modes reset to zero.
                default:
                    this.CurrentValue = 0.0;
                    break;
            }
        }
    }
}
