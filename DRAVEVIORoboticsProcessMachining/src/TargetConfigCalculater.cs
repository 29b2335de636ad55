/*
 * Adjusts the tool orientation of a list of targets according to the configured interpolation
 * type, then computes each target's matrix in the active work object. GetAdjustedTargetInfo works
 * on clones and applies one of three orientation passes to MatInWobj0. It then fills
 * MatInActiveWobj through a translator from Mat2ActWobjFactory, whose robot base frame is the
 * wobj0 user frame. CalcTargetInActiveWobj offers the same translation for a single matrix. The
 * fixed-axis pass writes into settings, so calling this changes the settings object.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class TargetConfigCalculater
    {
        /// <summary>
        /// Items are replaced by Clone() results, so the orientation passes assign to those clones
        /// and not to the caller's TargetInfo objects. The returned list keeps the input's count
        /// and order.
        /// </summary>
        public static List<TargetInfo> GetAdjustedTargetInfo(List<TargetInfo> listTargetInfo, PathConvertSettings settings)
        {
            List<TargetInfo> listRes = new List<TargetInfo>();
            for (int i=0; i<listTargetInfo.Count; i++)
            {
                listRes.Add(listTargetInfo[i].Clone());
            }

            //apply path orientation, target changed.
            switch (settings._targetConfigSettings.AxisSettings.Type)
            {
                case ToolRollInterpolationType.FIXED_TOOL_AXIS:
                    // Reading listRes[0] throws on an empty input list. The first target is stored
                    // in settings so that pvFixedOrientation can read it.
                    settings._targetConfigSettings.AxisSettings.FirstMatInWobj0 = listRes[0].MatInWobj0;
                    pvFixedOrientation(ref listRes, settings);
                    break;
                case ToolRollInterpolationType.Z_AXIS_ROTATION:
                    pvSphericalInterp(ref listRes, settings);
                    break;
                default:
                    // AngleZ is in degrees, and magnitudes up to 0.05 count as no rotation. For
                    // example, 0.03 leaves the targets unchanged, while 0.1 rotates each target
                    // about Z by 0.1 degrees.
                    if (System.Math.Abs(settings._targetConfigSettings.AxisSettings.AngleZ) > 0.05)
                    {
                        double angle = Globals.DegToRad(settings._targetConfigSettings.AxisSettings.AngleZ);
                        Vector3 rotation = new Vector3(0,0,angle);
                        foreach (TargetInfo target in listRes)
                        {
                            target.MatInWobj0 = TargetInfoHelper.ApplyOffsetAngleXYS(target.MatInWobj0, true,
                                Vector3.ZeroVector, rotation);
                        }
                    }
                    break;
            }

            // Runs after the orientation pass, so the active work object matrices come from the
            // adjusted MatInWobj0.
            pvCalcTargetInActiveWobj(ref listRes, settings);

            return listRes;
        }

        /// <summary>
        /// Builds a new translator on every call, so each call reads the current settings.
        /// Angle_ExAxis matters only when the factory picks the positioner translator.
        /// </summary>
        public static Matrix4 CalcTargetInActiveWobj(Matrix4 matInWobj0, double Angle_ExAxis, PathConvertSettings settings)
        {
            Matrix4 matInActWobj = Matrix4.Identity;
            ITranslateWobj02ActWobj _trans = Mat2ActWobjFactory.Create(settings._robotConfigSettings.WorkObject, settings._robotConfigSettings.ExAxisList,
                    InterpolaterHelper.MakeRotaryTableInterpolater(settings));
            _trans.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);

            _trans.Translate(matInWobj0, ref matInActWobj, Angle_ExAxis);
            return matInActWobj;
        }

        private static void pvCalcTargetInActiveWobj(ref List<TargetInfo> listRes, PathConvertSettings settings)
        {
            ITranslateWobj02ActWobj _trans = Mat2ActWobjFactory.Create(settings._robotConfigSettings.WorkObject, settings._robotConfigSettings.ExAxisList,
                    InterpolaterHelper.MakeRotaryTableInterpolater(settings));
            _trans.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
            if (settings._robotConfigSettings.RotaryTable != null && !settings._robotConfigSettings.WorkObject.UserFrameProgrammed)
            {
                // The table's first logical axis minus 7 gives the index into ExAxisValues. A
                // logical axis of 7 reads element 0, and 8 reads element 1.
                int index = settings._robotConfigSettings.RotaryTable.GetLogicalAxis()[0] - 7;
                for (int i = 0; i < listRes.Count; i++)
                {
                    _trans.Translate(listRes[i].MatInWobj0, ref listRes[i].MatInActiveWobj, listRes[i].ExAxisValues[index]);
                }
            }
            else
            {
                for (int i = 0; i < listRes.Count; i++)
                {
                    // Without a rotary table, or with a programmed user frame, each target is
                    // translated with an external-axis value of 0.
                    _trans.Translate(listRes[i].MatInWobj0, ref listRes[i].MatInActiveWobj, 0);
                }
            }
        }


        /// <summary>
        /// Rotates the first target's matrix about Z by AngleZ and takes its Y axis. Every target,
        /// the first included, is then passed to RotateAround_Z_To_Vector with that same vector.
        /// </summary>
        private static void pvFixedOrientation(ref List<TargetInfo> listTargetInfo, PathConvertSettings settings)
        {
            //apply z rotation
            double angle = Globals.DegToRad(settings._targetConfigSettings.AxisSettings.AngleZ);
            Vector3 rotation = new Vector3(0, 0, angle);
            Matrix4 mainMat = TargetInfoHelper.ApplyOffsetAngleXYS(settings._targetConfigSettings.AxisSettings.FirstMatInWobj0, true,
                               Vector3.ZeroVector, rotation);
            Vector3 VYTarget = mainMat.GetAxisVector(Axis.Y);
            foreach (TargetInfo target in listTargetInfo)
            {
                target.MatInWobj0 = TargetInfoHelper.RotateAround_Z_To_Vector(target.MatInWobj0, VYTarget);
            }
        }

        /// <summary>
        /// Copies the matrices out and lets SphericalInterpolationHelper change the whole list in
        /// place, with AngleZ converted to radians. The results are then written back by index, so
        /// listMat must not grow past listTargetInfo's count. The NoZRotation flag selects the
        /// interpolation variant.
        /// </summary>
        private static void pvSphericalInterp(ref List<TargetInfo> listTargetInfo, PathConvertSettings settings)
        {
            SphericalInterpolationHelper.eSphericalInterpType type = settings._targetConfigSettings.AxisSettings.NoZRotation
                ? SphericalInterpolationHelper.eSphericalInterpType.NoZRotation
                : SphericalInterpolationHelper.eSphericalInterpType.WithZRotation;

            double angle = Globals.DegToRad(settings._targetConfigSettings.AxisSettings.AngleZ);
            List<Matrix4> listMat = new List<Matrix4>();
            SphericalInterpolationHelper _sphericalHelper = new SphericalInterpolationHelper();
            _sphericalHelper.SetInterpConfiguration(type);
            foreach (TargetInfo target in listTargetInfo)
            {
                listMat.Add(target.MatInWobj0);
            }
            _sphericalHelper.ApplyInterpolation(ref listMat, angle);
            for (int i=0; i<listMat.Count; i++)
            {
                TargetInfo info = listTargetInfo[i];
                info.MatInWobj0 = listMat[i];
                listTargetInfo[i] = info;
            }
        }

    }
}
