/*
 * Builds the translators that move target matrices from their origin frame into wobj0. The
 * implementation is chosen from the external-axis interpolater type and the station settings. The
 * list overload asks InterpolaterHelper for one interpolater per external axis. It then calls the
 * single overload once with no interpolater and once for each interpolater.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class Mat2Wobj0Factory
    {
        /// <summary>
        /// Returns null when either Wobj0 or WorkObject is missing. A LinearTrackInterpolater needs
        /// a Track. A RotaryTableInterpolater needs a RotaryTable and a work object whose user
        /// frame is not programmed. Every other combination, including a null interpolater, yields
        /// TranslateOriginMat2Wobj0NoExAxis.
        /// </summary>
        public static ITranslateOriginMat2Wobj0 Create(PathConvertSettings settings, ExAxisInterpolater interpolater)
        {
            RsWorkObject wobj0 = settings._robotConfigSettings.Wobj0;
            RsWorkObject rsWobj = settings._robotConfigSettings.WorkObject;
            StationSetting _robotConfigSettings = settings._robotConfigSettings;
            if (wobj0 == null || rsWobj == null)
            {
                return null;
            }
            else if (interpolater!=null)
            {
                if (interpolater is LinearTrackInterpolater && _robotConfigSettings.Track!=null)
                {
                    return new TranslateOriginMat2Wobj0LinearTrack(wobj0, _robotConfigSettings.Track, interpolater);
                }
                else if (interpolater is RotaryTableInterpolater && !rsWobj.UserFrameProgrammed && _robotConfigSettings.RotaryTable != null)
                {
                    double interplationAngle = settings._targetConfigSettings.ExAxisSetting[0].CurrentValue;
                    return new TranslateOriginMat2Wobj0PositionerNonProgramed(rsWobj,_robotConfigSettings.RotaryTable, interplationAngle, interpolater);
                }
            }
            
            return new TranslateOriginMat2Wobj0NoExAxis(rsWobj);  
        }

        public static List<ITranslateOriginMat2Wobj0> Create(PathConvertSettings settings)
        {
            List<ExAxisInterpolater> listExAxisInterplater=InterpolaterHelper.MakeExAxisInterplaters(settings);
            List<ITranslateOriginMat2Wobj0> translaterList = new List<ITranslateOriginMat2Wobj0>();
            // Element 0 is always the no-interpolater result, so the list has one more entry than
            // there are interpolaters. Any entry is null when Create returns null for it.
            translaterList.Add(Create(settings, null));
            foreach (ExAxisInterpolater _exAxisInterplater in listExAxisInterplater)
            {
                translaterList.Add(Create(settings, _exAxisInterplater));
            }
            return translaterList;
        }

    }
}
