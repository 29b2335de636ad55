/*
 * Describes a circular cutter-location move by a clockwise flag, a radius, a reference normal (Z
 * by default) and an IJK flag with its offset (zero by default), and overrides target generation
 * to return an empty list.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class CLCircleInfo : CLBaseInfo
    {
        public CLCircleInfo()
        {
            Type = CL_MoveType.Circular;
        }
        public bool IsClockwise;
        public double Radius;
        public Vector3 RefNormal = Vector3.ZVector;

        public bool IsIJKFlag;
        public Vector3 IJKOffset = Vector3.ZeroVector;

        public override List<TargetInfo> GetTargetMatrix(CLBaseInfo preCLInfo, CLBaseInfo nextCLInfo, ref Matrix4 refMat)
        {
            List<TargetInfo> targetmatrixs = new List<TargetInfo>();
            return targetmatrixs;
        }
    }
}
