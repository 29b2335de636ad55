/*
 * Applies a tool-radius offset to a sequence of TargetInfo points, reading positions from MatSrc
 * and writing each shifted pose into Mat. Compensate walks the list in a window of up to four
 * targets. The first and last points are shifted sideways along their local Y axis. Corners
 * between two linear moves get an extra local X shift from CompensateLine2Line. Points around a
 * CircularVia target are pushed radially in or out of the circle through three source positions.
 * ToolMapping stores, per cutter tag, the station tool data and the offset that ToolSetup later
 * passes to Compensate.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.ToolBuilder;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TRC
    {
        /// <summary>
        /// Returns false for an empty list, or when any step throws, because the catch swallows the
        /// exception; otherwise it returns true. Example with three linear targets L0, L1, L2: L0
        /// gets the plain Y shift, at i=0 L1 is cornered by CompensateLine2Line, and at i=1 the
        /// second-to-last case gives L2 the plain Y shift.
        /// </summary>
        public static bool Compensate(List<TargetInfo> targets, double offset)
        {
            bool result = false;
            if (targets.Count == 0)
            {
                return result;
            }

            try
            {
                // A zero offset only copies MatSrc back into Mat, which undoes any earlier
                // compensation without moving a point.
                if (offset == 0) // 如果偏移量为0则无需补偿
                {
                    foreach (TargetInfo ti in targets)
                    {
                        ti.Mat = ti.MatSrc;
                    }

                    return true;
                }

                // The first target has no predecessor to form a corner with, so it only gets the
                // sideways shift along local Y.
                CompensateTarget(targets[0], new Vector3(0, offset, 0));
                for (int i = 0; i < targets.Count; i++)
                {
                    // The last target was already handled in the step before it, so reaching it as
                    // t0 just ends the loop.
                    if (i + 1 == targets.Count)
                    {
                        break;
                    }
                    else if (i + 2 == targets.Count)
                    {
                        // The final target has no successor, so like the first it only gets the
                        // plain Y shift.
                        CompensateTarget(targets[i + 1], offset);
                        break;
                    }
                    else
                    {
                        TargetInfo t0 = targets[i];
                        TargetInfo t1 = targets[i + 1];
                        TargetInfo t2 = targets[i + 2];

                        // This relies on the enum order: every type up to Linear counts as a linear
                        // point.
                        if (t1.Type <= e_MotionType.Linear) // t1为非RCIRCLE点
                        {
                            if (t2.Type <= e_MotionType.Linear) // t2为非RCIRCLE点
                            {
                                CompensateLine2Line(t0, t1, t2, offset);
                                // The loop increment makes t1 the next t0, so t2 is offset as
                                // the next t1.
                            }
                            else if (t2.Type == e_MotionType.CircularVia)// t2为RCIRCLE点
                            {
                                TargetInfo t3 = targets[i + 3];
                                Vector3 center;
                                Vector3 normal;
                                double radius;
                                // The circle is fitted through source positions, so shifts already
                                // written to Mat do not move the center.
                                DRAVEVIO.Robotics.Math.MathFunctions.ThreePointCircle(t1.MatSrc.Translation, t2.MatSrc.Translation, t3.MatSrc.Translation, out radius, out center, out normal);

                                // t2 must be shifted before IsNewPointInCircle is called, because
                                // that method compares t2's new Mat against its MatSrc.
                                CompensateTarget(t2, offset);
                                bool newPointInCircle = IsNewPointInCircle(t2, center);
                                // The neighbours on the arc are moved by the offset's magnitude in
                                // the same radial sense as t2, inward when t2 moved inward.
                                CompensatePointOnCircle(t1, t2, center, newPointInCircle, offset);
                                CompensatePointOnCircle(t3, t2, center, newPointInCircle, offset);
                                // Together with the loop increment t3 becomes the next t0.
                                i += 2;
                            }
                        }
                        else if (t1.Type == e_MotionType.CircularVia) // t1为RCIRCLE点
                        {
                            CompensateTarget(t1, offset);

                            Vector3 center;
                            Vector3 normal;
                            double radius;
                            DRAVEVIO.Robotics.Math.MathFunctions.ThreePointCircle(t0.MatSrc.Translation, t1.MatSrc.Translation, t2.MatSrc.Translation, out radius, out center, out normal);
                            // t1 was shifted just above, so this test sees its compensated
                            // position.
                            bool newPointInCircle = IsNewPointInCircle(t1, center);
                            CompensatePointOnCircle(t2, t1, center, newPointInCircle, offset);

                            // Together with the loop increment t2 becomes the next t0.
                            i++;
                        }
                    }
                }

                result = true;
            }
            catch
            {

            }

            return result;

        }

        /// <summary>
        /// Reads refTarget.Mat, so the target must already be compensated. It compares squared
        /// distances to the center, which avoids square roots; equal distances count as not inside.
        /// </summary>
        private static bool IsNewPointInCircle(TargetInfo refTarget, Vector3 centerOfCircle)
        {
            Vector3 refNewVector = refTarget.Mat.Translation - centerOfCircle;
            Vector3 refVector = refTarget.MatSrc.Translation - centerOfCircle;

            return refNewVector.SquareLength() < refVector.SquareLength();
        }

        /// <summary>
        /// Rebuilds Mat from MatSrc, then moves it by |offset| along the unit vector from the
        /// center to the source position. The sign of offset is ignored; newPointInCircle alone
        /// chooses toward the center (true) or away from it (false).
        /// </summary>
        private static void CompensatePointOnCircle(TargetInfo t, TargetInfo refTarget, Vector3 centerOfCircle, bool newPointInCircle, double offset)
        {
            Vector3 vCtoT = t.MatSrc.Translation - centerOfCircle;
            t.Mat = t.MatSrc;
            vCtoT.Normalize();
            if (newPointInCircle)
            {
                t.Mat.Translate(vCtoT * (-System.Math.Abs(offset)));
            }
            else
            {
                t.Mat.Translate(vCtoT * System.Math.Abs(offset));
            }
        }

        /// <summary>
        /// Modifies TargetInfo's Matrix by Offset.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="offset"></param>
        public static void CompensateTarget(TargetInfo target, Vector3 offset)
        {
            // The offset is applied in the target's own frame through TranslateLocal, starting
            // from MatSrc, and only Mat receives the result.
            var tmpMat = target.MatSrc;
            tmpMat.TranslateLocal(offset);
            target.Mat = tmpMat;
        }

        /// <summary>
        /// Modifies TargetInfo's Matrix by Offset.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="offset"></param>
        public static void CompensateTarget(TargetInfo target, double offset)
        {
            // Same as the Vector3 overload, with the offset on local Y only, which is the sideways
            // direction used throughout Compensate.
            var tmpMat = target.MatSrc;
            tmpMat.TranslateLocal(new Vector3(0, offset,0));
            target.Mat = tmpMat;
        }

        /// <summary>
        /// Shifts t1 by offset on local Y and by offset·tan(π/2 − θ/2) on local X. θ is the angle
        /// between the incoming and outgoing segments, folded so that it lies between π/2 and π,
        /// which keeps the X factor between 0 and 1. Example: a 60° turn has dot &gt; 0 and folds
        /// to 120°, giving X = offset·tan 30° ≈ 0.577·offset. Straight segments fold 0 to π and
        /// give X = 0.
        /// </summary>
        public static void CompensateLine2Line(TargetInfo t0, TargetInfo t1, TargetInfo t2, double offset)
        {
            Vector3 A = t1.MatSrc.Translation - t0.MatSrc.Translation;
            Vector3 B = t2.MatSrc.Translation - t1.MatSrc.Translation;

            double angle = A.Angle(B);
            double dot = A.Dot(B);
            // A right angle has dot 0 and keeps π/2, which gives X = offset.
            if (dot > 0)
            {
                angle = System.Math.PI - angle;
            }

            CompensateTarget(t1, new Vector3(offset * System.Math.Tan((System.Math.PI / 2) - (angle / 2)), offset, 0));
        }

        public TRC()
        {
        }

        /// <summary>
        /// True when value lies strictly within ±tolerance of zero; a tolerance of zero or less
        /// always gives false.
        /// </summary>
        private static bool AlomostEqual(double value, double tolerance)
        {
            return System.Math.Abs(value) < tolerance;
        }
    }

    /// <summary>
    /// Links a cutter tag from the CAM data to station tool data and its radius offset. The tool
    /// data object is not serialized, so after loading only the stored name remains, and
    /// ToolSetup.Restore must rebind ToolData by matching that name against station DisplayNames.
    /// </summary>
    [Serializable]
    public class ToolMapping
    {
        /// <summary>
        /// cutter.tag of cutter source
        /// </summary>
        private string _toolTag;
        /// <summary>
        /// cutter.tag of cutter result
        /// </summary>
        private string _rsToolDataName;
        private double _offset;
        [NonSerialized]
        private RsToolData _rsToolData;

        /// <summary>
        /// Stores the tool's DisplayName so the link can be rebuilt after deserialization; cutter
        /// must not be null because its DisplayName is read here.
        /// </summary>
        public ToolMapping(string toolTag, RsToolData cutter, double offset)
        {
            _rsToolData = cutter;
            _rsToolDataName = cutter.DisplayName;
            _toolTag = toolTag;
            _offset = offset;
        }

        public string ToolTag
        {
            get { return _toolTag; }
            set { this._toolTag = value; }
        }

        public string ToolDataName
        {
            get { return _rsToolDataName; }
            set { this._rsToolDataName = value; }
        }

        public double Offset
        {
            get { return _offset; }
            set { this._offset = value; }
        }

        public RsToolData ToolData
        {
            get { return _rsToolData; }
            set
            {
                // Assigning null clears the tool but keeps the stored name, so a later lookup by
                // name is still possible.
                this._rsToolData = value;
                if (_rsToolData != null)
                {
                    this._rsToolDataName = _rsToolData.Name;
                }
            }
        }
    }
}
