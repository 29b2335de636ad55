/*
 * Describes one cutter-location point: position, tool direction, move type, feed, path attributes
 * and UDE lists. GetTargetMatrix turns the point into a frame whose Z is the tool direction and
 * whose X follows the travel toward the next point, or from the previous one. When travel runs
 * along the tool axis, refMat's Y axis takes its place.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class CLBaseInfo
    {
        public CLBaseInfo()
        {
            Position = Vector3.ZeroVector;
            Direction = Vector3.ZVector;
            Type = CL_MoveType.Linear;
        }
        //the information of cutter location
        public Vector3 Position;
        public Vector3 Direction;
        public CL_MoveType Type;
        public float Feed;
        public List<PathAttribute> pathAttrs;
        //other attributions for output program
        public List<UDE> UDElist = new List<UDE>();
        public List<UDEAtt> UDEAttList = new List<UDEAtt>();


        /// <summary>
        /// The UDE add methods only append, so duplicates are kept in insertion order.
        /// </summary>
        public void AddUDE(UDE ude)
        {
            UDElist.Add(ude);
        }
        public void AddUDEAtt(UDEAtt att)
        {
            UDEAttList.Add(att);
        }
        public void AddUDEs(List<UDE> udes)
        {
            UDElist.AddRange(udes);
        }
        public void AddUDEAtts(List<UDEAtt> atts)
        {
            UDEAttList.AddRange(atts);
        }

        /// <summary>
        /// Example: Position (0,0,0), next point (10,0,0) and Direction (0,0,1) give ExtendVec
        /// (1,0,0), xvector Z×X = (0,1,0), then Y×Z = (1,0,0), so the frame axes are X, Y and Z
        /// with the origin at Position.
        /// </summary>
        public virtual List<TargetInfo> GetTargetMatrix(CLBaseInfo preCLInfo, CLBaseInfo nextCLInfo, ref Matrix4 refMat)
        {
            List<TargetInfo> targetmatrixs = new List<TargetInfo>();

            Vector3 ExtendVec = Vector3.XVector;
            // The next point is preferred over the previous one; with neither, the default X axis
            // is used as the travel direction.
            if (nextCLInfo != null)
            {
                ExtendVec = nextCLInfo.Position - Position;
            }
            else if (preCLInfo != null)
            {
                ExtendVec = Position - preCLInfo.Position;
            }

            // Coincident points leave no travel direction to build a frame from, so no target is
            // produced.
            if (ExtendVec.AlmostEquals(Vector3.ZeroVector))
            {
                return targetmatrixs;
            }
            ExtendVec.Normalize();

            // Travel parallel to the tool axis would make the cross product below zero, so
            // refMat's Y axis is used as the travel direction instead.
            if (ExtendVec.AlmostEquals(Direction) || ExtendVec.AlmostEquals(-Direction))
            {
                Vector3 refvector = refMat.GetAxisVector(Axis.Y);
                if (!ExtendVec.AlmostEquals(refvector) && !ExtendVec.AlmostEquals(-refvector))
                {
                    ExtendVec = refvector;
                }
                else
                {
                    // Travel is parallel to both the tool axis and refMat's Y axis. refMat's axes
                    // are kept, with Position as the origin.
                    TargetInfo targetInfo = new TargetInfo();
                    targetInfo.Mat = new Matrix4(refMat.GetAxisVector(Axis.X), refMat.GetAxisVector(Axis.Y), refMat.GetAxisVector(Axis.Z), Position);
                    targetInfo.Type = e_MotionType.Linear;
                    targetmatrixs.Add(targetInfo);
                    return targetmatrixs;
                }
            }
            // Crossing twice makes the travel direction exactly perpendicular to Direction while
            // keeping its side, giving an orthonormal frame.
            Vector3 xvector = Direction.Cross(ExtendVec);
            xvector.Normalize();
            ExtendVec = xvector.Cross(Direction);
            ExtendVec.Normalize();
            TargetInfo one = new TargetInfo();
            one.Mat = new Matrix4(ExtendVec, xvector, Direction,Position);
            one.Type = e_MotionType.Linear;
            targetmatrixs.Add(one);
            return targetmatrixs;
        }
        /// <summary>
        /// add path attribute to this base cl info, if the one exist, replace it
        /// </summary>
        /// <param name="attr"></param>
        public void AddPathAttr(PathAttribute attr)
        {
            // The list is created on first use, so the first attribute is added without a search.
            if (pathAttrs == null)
            {
                pathAttrs = new List<PathAttribute>();
            }
            else
            {
                foreach (PathAttribute p in pathAttrs)
                {
                    if (p.type == attr.type)
                    {
                        pathAttrs.Remove(p);
                        // Only the first attribute of the same type is removed, and the break is
                        // needed because removing from a List during foreach makes the next
                        // iteration throw.
                        break;
                    }
                }
            }
            pathAttrs.Add(attr);
        }
    }
}
