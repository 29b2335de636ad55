/*
 * Vector helpers that build tool frames for an arc move. GetCenterPoint derives a circle center
 * from two end points, a radius, a plane normal and a turning direction. GetArcInfo takes that
 * center and returns the swept angle plus three frames, at the start, the arc middle and the end,
 * each built by GetMatrix from a tool direction and a tangent hint, with each frame serving as the
 * fallback reference for the next.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class MathHelper
    {
        /// <summary>
        /// zVec becomes Z as given and is not normalized here. X is possibleXVec with its component
        /// along zVec removed, and Y = Z × hint. If the hint is parallel to zVec, refMat's Y axis
        /// and then its Z axis are tried as the hint instead.
        /// </summary>
        public static Matrix4 GetMatrix(Vector3 zVec, Vector3 possibleXVec, Vector3 position, ref Matrix4 refMat)
        {
            Matrix4 result = refMat;
            Vector3 yVec = zVec.Cross(possibleXVec);
            if (yVec.AlmostEquals(Vector3.ZeroVector))
            {
                Vector3 xVec = refMat.GetAxisVector(Axis.Y);
                yVec = zVec.Cross(xVec);
                if (yVec.AlmostEquals(Vector3.ZeroVector))
                {
                    xVec = refMat.GetAxisVector(Axis.Z);
                    yVec = zVec.Cross(xVec);
                }
            }

            yVec.Normalize();

            Vector3 xVec2 = yVec.Cross(zVec);
            xVec2.Normalize();

            result = new Matrix4(xVec2, yVec, zVec, position);
            return result;
        }

        /// <summary>
        /// Returns false when the points coincide, when the radius equals half the chord within
        /// 0.0001, or when the chord is parallel to refNormal. Because of Abs, a radius shorter
        /// than half the chord still yields a center. Example: (0,0,0) to (2,0,0), normal (0,0,1),
        /// radius √2: half chord 1, n = (0,-1,0), d = 1, so CW gives (1,-1,0) and CCW gives
        /// (1,1,0).
        /// </summary>
        public static bool GetCenterPoint(Vector3 stPt, Vector3 endPt, Vector3 refNormal, double radius, bool isCW, out Vector3 cenPt)
        {
            cenPt = Vector3.ZeroVector;

            // Get the end point direction
            Vector3 edgeDir = endPt - stPt;
            if (edgeDir.AlmostEquals(Vector3.ZeroVector)) return false;

            double edgeLen = edgeDir.Length() / 2;
            if (System.Math.Abs(radius - edgeLen) < 0.0001) return false;
            edgeDir.Normalize();

            // get other direction on the circle plane
            Vector3 n = edgeDir.Cross(refNormal);
            if (n.AlmostEquals(Vector3.ZeroVector)) return false;
            n.Normalize();

            // other direction;
            Vector3 m = n.Cross(edgeDir);
            m.Normalize();

            // The distance from center point to the middle point is
            double d = System.Math.Sqrt(System.Math.Abs(radius * radius - edgeLen * edgeLen));

            // The middle point of the stPt and endPt
            Vector3 midPt = (stPt + endPt) * 0.5;

            // The center point 
            cenPt = (isCW ? midPt + d * n : midPt - d * n);

            return true;
        }

        /// <summary>
        /// Returns the sweep angle measured about refNormal in the requested direction. Example:
        /// radial vectors (1,0,0) and (0,1,0) with normal (0,0,1) give π/2 for CCW and 3π/2 for CW.
        /// The list holds the start, middle and end frames, in that order.
        /// </summary>
        public static List<Matrix4> GetArcInfo(Vector3 stPt, Vector3 stDir, Vector3 endPt, Vector3 endDir, Vector3 cenPt, bool isCW, ref Vector3 refNormal, ref Matrix4 refMat, out double angle)
        {
            Vector3 xVec = stPt - cenPt;
            Vector3 yVec = endPt - cenPt;

            double radius = xVec.Length();
            xVec.Normalize();
            yVec.Normalize();

            double tempAngle = xVec.Angle(yVec);
            Vector3 arcNormal = xVec.Cross(yVec);
            if (arcNormal.AlmostEquals(refNormal) || arcNormal.AlmostEquals(new Vector3(0, 0, 0)))
            {
                arcNormal = refNormal;
            }
            else
            {
                arcNormal.Normalize();
            }
            // If the computed normal opposes refNormal, it is flipped and a CCW sweep takes the
            // reflex angle. If it agrees, a CW sweep takes the reflex angle.
            double flag = arcNormal.Dot(refNormal);
            if (flag < 0)
            {
                arcNormal = -arcNormal;
                if (!isCW)
                {
                    tempAngle = System.Math.PI * 2 - tempAngle;
                }
            }
            else if (isCW)
            {
                tempAngle = System.Math.PI * 2 - tempAngle;
            }
            angle = tempAngle;
            List<Matrix4> matCoord = new List<Matrix4>();


            // Generate The circle's internal path matrix
           
            // First the yAxis
            Vector3 arcyAxis1 = arcNormal.Cross(xVec);
            arcyAxis1.Normalize();

            // Start 1st Robtarget
            Matrix4 startMat = new Matrix4(xVec, arcyAxis1, arcNormal, cenPt);
            // The frame at the center is rotated by half the sweep, negative for CW, then moved
            // out by the radius along its X to land on the arc midpoint. Its Y axis, read before
            // that move, is the mid tangent hint.
            double angle1st = (isCW?-angle / 2 : angle / 2);
            startMat.Rotate(cenPt, arcNormal, angle1st);

            // Mid 2nd Robtarget
            Vector3 arcxAxis1 = startMat.GetAxisVector(Axis.Y);
            startMat.TranslateLocal(radius, 0, 0);
            Vector3 arcPosition2nd = startMat.Translation;
            Vector3 arcyAxis2 = arcNormal.Cross(yVec);
            arcyAxis2.Normalize();

            // For CW, all three tangent hints are negated.
            if (isCW)
            {
                arcyAxis1 = -arcyAxis1;
                arcxAxis1 = -arcxAxis1;
                arcyAxis2 = -arcyAxis2;
            }
            // First Robtarget
            Matrix4 tempMat = GetMatrix(stDir, arcyAxis1, stPt, ref refMat);

            // 2nd Robtarget
            Vector3 avgVec = (stDir + endDir) / 2;
            avgVec.Normalize();
            // The middle frame takes the start frame as its fallback reference, and the end frame
            // takes the middle one. The average of the two tool directions becomes the middle Z.
            Matrix4 arcMat2 = GetMatrix(avgVec, arcxAxis1, arcPosition2nd, ref tempMat);

            // 3rd Robtarget
            Matrix4 endMat = GetMatrix(endDir, arcyAxis2, endPt, ref arcMat2);

            matCoord.Add(tempMat);
            matCoord.Add(arcMat2);
            matCoord.Add(endMat);

            return matCoord;
        }
    }
}
