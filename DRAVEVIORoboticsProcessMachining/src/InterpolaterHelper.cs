/*
 * Builds the external-axis interpolators for path conversion from PathConvertSettings. A
 * rotary-table interpolator is made only when the station has a rotary table and ExAxisSetting[0]
 * is a PositionerInterpolationSetting. It gets the table base frame converted from m to mm, the
 * first external-axis index, a fixed -180 to 180 range, and the setting's type as its strategy.
 * MakeExAxisInterplaters also adds one LinearTrackInterpolater for each TrackInterpolationSetting
 * from slot 1 onward.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class InterpolaterHelper
    {
        /// <summary>
        /// Returns null when there is no rotary table or slot 0 holds another setting type.
        /// </summary>
        public static RotaryTableInterpolater MakeRotaryTableInterpolater(PathConvertSettings settings)
        {
            RotaryTableInterpolater interpolater = null;
            if (settings._robotConfigSettings.RotaryTable != null)
            {
                // The as cast yields null for any setting that is not a positioner setting, which
                // skips the interpolator.
                var rtiSetting = settings._targetConfigSettings.ExAxisSetting[0] as PositionerInterpolationSetting;
                if (rtiSetting != null)
                {
                    Matrix4 RotaryTableFrameInRob = settings._robotConfigSettings.RotaryTable.BaseFrame.GlobalMatrix;
                    TargetInfoHelper.MatM2MM(ref RotaryTableFrameInRob);//将单位从m转化为mm
                    // The integer type field is cast directly to the strategy enum, so its values
                    // must match that enum's numbering.
                    interpolater = new RotaryTableInterpolater(RotaryTableFrameInRob, settings._robotConfigSettings.ExAxisIndexList[0], -180, 180, (EnumStrategyType)rtiSetting.type);
                }
            }
            return interpolater;
        }
        public static List<ExAxisInterpolater>MakeExAxisInterplaters(PathConvertSettings settings)
        {
            List<ExAxisInterpolater> interpolaters = new List<ExAxisInterpolater>();
            if (settings._robotConfigSettings.RotaryTable != null)
            {
                var rtiSetting = settings._targetConfigSettings.ExAxisSetting[0] as PositionerInterpolationSetting;
                if (rtiSetting != null)
                {
                    Matrix4 RotaryTableFrameInRob = settings._robotConfigSettings.RotaryTable.BaseFrame.GlobalMatrix;
                    TargetInfoHelper.MatM2MM(ref RotaryTableFrameInRob);//将单位从m转化为mm
                    RotaryTableInterpolater interPolater = new RotaryTableInterpolater(RotaryTableFrameInRob, settings._robotConfigSettings.ExAxisIndexList[0], -180, 180, (EnumStrategyType)rtiSetting.type);
                    interpolaters.Add(interPolater);
                }
            }
            // Track interpolators are built only when slot 1 is non-null. With a track configured,
            // ExAxisSetting must have at least two entries, and a null slot 1 skips every later
            // slot too.
            if (settings._robotConfigSettings.Track != null&&settings._targetConfigSettings.ExAxisSetting[1]!=null)
            {
                for (int i = 1; i < settings._targetConfigSettings.ExAxisSetting.Length; i++)//track
                {
                    if (settings._targetConfigSettings.ExAxisSetting[i] != null&& settings._targetConfigSettings.ExAxisSetting[i] is TrackInterpolationSetting)
                    {
                        var ltiSetting = settings._targetConfigSettings.ExAxisSetting[i] as TrackInterpolationSetting;

                        LinearTrackInterpolater interPolater = new LinearTrackInterpolater();
                        interPolater.JointIndex = ltiSetting.JointIndex;
                        interPolater.ExternalAxisIndex = ltiSetting.ExternalAxisIndex ;
                        interPolater.Mode = ltiSetting.mode;
                        // The setting's CurrentValue becomes the track offset, so formateCurrent
                        // must have been run for the chosen mode beforehand.
                        interPolater.TrackOffset = ltiSetting.CurrentValue;
                        interPolater.FirstTargetOffset = ltiSetting.StartDis;
                        interPolater.LastTargetOffset = ltiSetting.EndDis;
                        interPolater.ReturnValve = ltiSetting.ReturnValve;
                        interpolaters.Add(interPolater);
                    }

                }
            }
            return interpolaters;
        }
    }
}
