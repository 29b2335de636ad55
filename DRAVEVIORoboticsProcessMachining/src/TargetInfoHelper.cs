/*
 * Matrix helpers for moving robot targets between frames, changing units, offsetting a pose and
 * turning it about its own Z. TransformMatrix does the frame change by sending the origin through
 * TransformPoint and each axis through TransformVector, and the world and work-object wrappers
 * call it with Identity on one side, the positioner variants first rotating the work object about
 * the external axis. Matrix_from_Trans_XYS builds the offset that ApplyOffsetAngleXYS multiplies
 * onto a target.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class TargetInfoHelper
    {
        /// <summary>
        /// Scales by 1000 and then normalizes the x, y and z axes so they end as unit vectors
        /// whatever Scale did to them; MatMM2M does the same with 0.001.
        /// </summary>
        public static void MatM2MM(ref Matrix4 mat)
        {
            mat.Scale(1000.0);
            mat.x.Normalize();
            mat.y.Normalize();
            mat.z.Normalize();
        }

        public static void MatMM2M(ref Matrix4 mat)
        {
            mat.Scale(0.001);
            mat.x.Normalize();
            mat.y.Normalize();
            mat.z.Normalize();
        }

        public static Matrix4 TransformMatrix(Matrix4 matorigin, Matrix4 matFrom, Matrix4 matTo)
        {
            Matrix4 value = Matrix4.Identity;

            Vector3 translation = new Vector3(matorigin.t);
            Vector3 vector3X = new Vector3(matorigin.x);
            Vector3 vector3Y = new Vector3(matorigin.y);
            Vector3 vector3Z = new Vector3(matorigin.z);

            // The origin is stored with w = 1 and each axis with w = 0, and the axes are
            // normalized after mapping so the result keeps unit axes.
            Vector4 transPose = new Vector4(translation.TransformPoint(matFrom, matTo), 1.0);

            vector3X = vector3X.TransformVector(matFrom, matTo);
            vector3X.Normalize();
            Vector4 x = new Vector4(vector3X, 0.0);

            vector3Y = vector3Y.TransformVector(matFrom, matTo);
            vector3Y.Normalize();
            Vector4 y = new Vector4(vector3Y, 0.0);

            vector3Z = vector3Z.TransformVector(matFrom, matTo);
            vector3Z.Normalize();
            Vector4 z = new Vector4(vector3Z, 0.0);

            value = new Matrix4(x, y, z, transPose);

            return value;
        }


        /// <summary>
        /// Maps out of activeWobj into world by using Identity as the target frame;
        /// Transform2ActiveWobj swaps the two to go the other way.
        /// </summary>
        public static Matrix4 Transform2World(Matrix4 matOrigin, Matrix4 activeWobj)
        {
            return TransformMatrix(matOrigin, activeWobj, Matrix4.Identity);
        }

        public static Matrix4 Transform2World(Matrix4 matOrigin, Matrix4 exAxisBaseFrame, Matrix4 activeWobj, bool bWobjProgramAble)
        {
            if (bWobjProgramAble)
            {
                return TransformMatrix(matOrigin, exAxisBaseFrame, Matrix4.Identity);
            }
            return TransformMatrix(matOrigin, exAxisBaseFrame, Matrix4.Identity);
        }

        public static Matrix4 Transform2Wobj04Positioner(Matrix4 matOrigen, Matrix4 matExAxis, Matrix4 activeWobj, double tableAngle)
        {
            // activeWobj is a copy, so this rotation about the external axis Z does not reach the
            // caller; the rotated frame is used below to map the target to world.
            activeWobj.Rotate(matExAxis.Translation, new Vector3(matExAxis.z), tableAngle);
            return TransformMatrix(matOrigen, activeWobj, Matrix4.Identity);
        }


        public static Matrix4 Transform2ActiveWobj(Matrix4 matOrigin, Matrix4 activeWobj)
        {
            return TransformMatrix(matOrigin, Matrix4.Identity, activeWobj);
        }

        /// <summary>
        /// Same rotation of a local copy of activeWobj as in Transform2Wobj04Positioner, but the
        /// target is mapped into the rotated frame instead of out of it.
        /// </summary>
        public static Matrix4 Transform2ActiveWobj4Positioner(Matrix4 matOrigen, Matrix4 matExAxis, Matrix4 activeWobj, double tableAngle)
        {
            activeWobj.Rotate(matExAxis.Translation, new Vector3(matExAxis.z), tableAngle);
            return TransformMatrix(matOrigen, Matrix4.Identity, activeWobj);
        }
        /// <summary>
        /// Z comes from tan(XYZ.y), -sin(XYZ.x) and cos(XYZ.x), X is squared against it, the result
        /// is combined with a rotation about Z by XYZ.z, and Y and Z are then negated. Example: all
        /// angles 0 give x = (1,0,0), y = (0,-1,0), z = (0,0,-1) at the given translation.
        /// </summary>
        private static Matrix4 Matrix_from_Trans_XYS(Vector3 translation, Vector3 XYZ)
        {
            Vector3 vZ;
            vZ = default(Vector3);
            vZ.x = System.Math.Tan(XYZ.y);
            vZ.y = -System.Math.Sin(XYZ.x);
            vZ.z = System.Math.Cos(XYZ.x);
            vZ.Normalize();
            Vector3 vX;
            // When Z lies within 0.999 of plus or minus X, the X seed is tipped by 0.001 in z so
            // its cross product with Z is not zero.
            if (vZ.x > 0.999)
            {
                vX = new Vector3(1.0, 0.0, -0.001);
            }
            else if (vZ.x < -0.999)
            {
                vX = new Vector3(1.0, 0.0, 0.001);
            }
            else
            {
                vX = new Vector3(1.0, 0.0, 0.0);
            }
            vX.Normalize();
            Vector3 vY;
            vY = vZ.Cross(vX);
            vY.Normalize();
            // Recomputing X from Y and Z makes the three axes mutually perpendicular.
            vX = vY.Cross(vZ);
            vX.Normalize();
            Matrix4 matRz;
            matRz = default(Matrix4);
            matRz.x = new Vector4(vX, 0.0);
            matRz.y = new Vector4(vY, 0.0);
            matRz.z = new Vector4(vZ, 0.0);
            vX.x = System.Math.Cos(XYZ.z);
            vX.y = System.Math.Sin(XYZ.z);
            vX.z = 0.0;
            vX.Normalize();
            vZ = new Vector3(0.0, 0.0, 1.0);
            vY = vZ.Cross(vX);
            vY.Normalize();
            Matrix4 matRotX;
            matRotX = new Matrix4();
            matRotX.x = new Vector4(vX, 0.0);
            matRotX.y = new Vector4(vY, 0.0);
            matRotX.z = new Vector4(vZ, 0.0);
            Matrix4 matWobj;
            matWobj = matRz.Multiply(matRotX);
            return new Matrix4(translation)
            {
                x = matWobj.x,
                y = Reverse(matWobj.y),
                z = Reverse(matWobj.z)
            };
        }
        private static Vector4 Reverse(Vector4 v)
        {
            return new Vector4(-v.x, -v.y, -v.z, v.w);
        }
        /// <summary>
        /// For a TCP matrix, Y and Z are negated and the angles inverted before the offset from
        /// Matrix_from_Trans_XYS is multiplied on the right.
        /// </summary>
        public static Matrix4 ApplyOffsetAngleXYS(Matrix4 mat, bool isTCPMat, Vector3 offset, Vector3 angleXYS)
        {
            Matrix4 matTarget;
            matTarget = mat;
            if (isTCPMat)
            {
                matTarget.y = Reverse(matTarget.y);
                matTarget.z = Reverse(matTarget.z);
                angleXYS = -angleXYS;
            }
            Matrix4 matOffset;
            matOffset = Matrix_from_Trans_XYS(offset, angleXYS);
            return matTarget.Multiply(matOffset);
        }
        /// <summary>
        /// Keeps Z and the translation and turns X toward toVec: the new Y is Z × toVec and the new
        /// X is Y × Z, the direction of toVec's part perpendicular to Z. Example: Z = (0,0,1) and
        /// toVec = (1,1,5) give Y along (-1,1,0) and X along (1,1,0). If toVec is almost along plus
        /// or minus Z, mat is returned unchanged.
        /// </summary>
        public static Matrix4 RotateAround_Z_To_Vector(Matrix4 mat, Vector3 toVec)
        {
            Matrix4 result;
            result = mat;
            Vector3 vZ;
            vZ = toVec;
            vZ.Normalize();
            Vector3 vec;
            vec = new Vector3(result.z);
            if (!vec.AlmostEquals(vZ) && !vec.AlmostEquals(-vZ))
            {
                Vector3 vX;
                vX = vec.Cross(vZ);
                vX.Normalize();
                vZ = vX.Cross(vec);
                vZ.Normalize();
                result.x = new Vector4(vZ, 0.0);
                result.y = new Vector4(vX, 0.0);
                result.z = new Vector4(vec, 0.0);
            }
            return result;
        }
    }
}
