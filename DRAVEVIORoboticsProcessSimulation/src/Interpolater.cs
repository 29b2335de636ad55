/*
 * Produces lists of intermediate poses, either along a straight move or along an arc through a
 * middle pose, and measures arcs. Each constructor fills the list itself from the steps of a
 * CKT_IPOMatrix, starting at the start pose. The arc constructor first compares the orientations
 * at the ends and the middle. When they disagree, it rebuilds the interpolation from the end pose
 * and reads the steps backwards. GetArcInfo is independent of the list and works on the XY
 * positions of three poses.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class Interpolater : List<Matrix4>
    {
        /// <summary>
        /// initiail the arc points
        /// </summary>
        /// <param name="MStart">start position matrix</param>
        /// <param name="MCir">circular position matrix</param>
        /// <param name="MTo">to postion matin</param>
        /// <param name="max_ipo_dist_pos">Maximum position distance between two neighbouring matrixes</param>
        /// <param name="max_ipo_dist_ori">Maximum orientation distance between two neighbouring matrixes</param>
        public Interpolater(Matrix4 MStart, Matrix4 MCir, Matrix4 MTo, double max_ipo_dist_pos, double max_ipo_dist_ori)
        {
            QualeLia.AdditionalTools.CKT_IPOMatrix IPOM = new QualeLia.AdditionalTools.CKT_IPOMatrix(MStart, MCir, MTo, max_ipo_dist_pos, max_ipo_dist_ori);
            bool reverse = false;
            // On a failed orientation check the arc is rebuilt from MTo back to MStart and read
            // from the last step down, so the list still begins at the MStart end; with 5 steps
            // the indices read are 4, 3, 2, 1, 0.
            if (needReverseDirection(IPOM))
            {
                reverse = true;
                IPOM = new QualeLia.AdditionalTools.CKT_IPOMatrix(MTo, MCir, MStart, max_ipo_dist_pos, max_ipo_dist_ori);
            }

            for (int i = 0; i < IPOM.Count; i++)
            {
                int index = i;
                if (reverse)
                    index = IPOM.Count - i - 1;

                this.Add(IPOM.ExecuteStep(index));
            }
        }
        /// <summary>
        /// Straight move: steps are added in order with no direction check.
        /// </summary>
        public Interpolater(Matrix4 MStart, Matrix4 MTo, double max_ipo_dist_pos, double max_ipo_dist_ori)
        {
            QualeLia.AdditionalTools.CKT_IPOMatrix IPOM = new QualeLia.AdditionalTools.CKT_IPOMatrix(MStart, MTo, max_ipo_dist_pos, max_ipo_dist_ori);
            for (int i = 0; i < IPOM.Count; i++)
            {
                this.Add(IPOM.ExecuteStep(i));
            }
        }

        /// <summary>
        /// Returns true when the start or end orientation has a negative quaternion dot product
        /// with either middle step. A null object, two or fewer steps, or any exception give false.
        /// </summary>
        private bool needReverseDirection(QualeLia.AdditionalTools.CKT_IPOMatrix ipom)
        {
            if (ipom == null || ipom.Count <= 2)
                return false;

            bool ret = false;
            try
            {
                // For 5 steps both middles are index 2; for 6 steps they are 2 and 3, so even
                // counts test both central steps.
                int lowerMiddle = (ipom.Count - 1) / 2;
                int upperMiddle = ipom.Count / 2;

                Matrix4 matM = ipom.ExecuteStep(lowerMiddle);
                Matrix4 matM2 = ipom.ExecuteStep(upperMiddle);
                Matrix4 matS = ipom.ExecuteStep(0);
                Matrix4 matE = ipom.ExecuteStep(ipom.Count - 1);

                double v_s_m = matS.Quaternion.Dot(matM.Quaternion);
                double v_e_m = matE.Quaternion.Dot(matM.Quaternion);

                double v_s_m2 = matS.Quaternion.Dot(matM2.Quaternion);
                double v_e_m2 = matE.Quaternion.Dot(matM2.Quaternion);

                ret = v_s_m < 0 || v_e_m < 0 || v_s_m2 < 0 || v_e_m2 < 0;
            }
            catch
            {
            }
            return ret;

        }



        /// <summary>
        /// Finds the circle through three positions in the XY plane, its radius, and the arc angle
        /// in radians from the first point to the third through the second. Z plays no part except
        /// that the center takes the first point's z.
        /// </summary>
        public static void GetArcInfo(Matrix4 mat1, Matrix4 mat2, Matrix4 mat3, out Vector3 center, out double radius, out double rad)
        {
            Vector3 vec1 = mat1.Translation;
            Vector3 vec2 = mat2.Translation;
            Vector3 vec3 = mat3.Translation;
            double d_X1 = vec1.x, d_Y1 = vec1.y;//P1
            double d_X2 = vec2.x, d_Y2 = vec2.y;//P2
            double d_X3 = vec3.x, d_Y3 = vec3.y;//P3

            // Each row pair is the perpendicular bisector of one chord written as a linear
            // equation, and the center solves both. Collinear points make B*D - E*A zero, so the
            // results become infinite or NaN instead of raising an exception.
            double A = 2 * (d_X2 - d_X1);
            double B = 2 * (d_Y2 - d_Y1);
            double C = d_X2 * d_X2 + d_Y2 * d_Y2 - d_X1 * d_X1 - d_Y1 * d_Y1;
            double D = 2 * (d_X3 - d_X2);
            double E = 2 * (d_Y3 - d_Y2);
            double F = d_X3 * d_X3 + d_Y3 * d_Y3 - d_X2 * d_X2 - d_Y2 * d_Y2;
            // 返回圆心
            double point_X, point_Y;
            point_X = (B * F - E * C) / (B * D - E * A);
            point_Y = (D * C - A * F) / (B * D - E * A);
            center = new Vector3(point_X, point_Y, vec1.z);
            // 返回半径
            radius = System.Math.Sqrt((point_X - d_X1) * (point_X - d_X1) + (point_Y - d_Y1) * (point_Y - d_Y1));

            //Calculater the rad of p1 and p2
            Vector3 op1 = vec2 - vec1;
            Vector3 op2 = center - vec1;
            // The chord-to-radius angle is 90 degrees minus half the central angle, so the central
            // angle is twice asin(cos). Example: chord at 45 degrees to the radius gives
            // 90 degrees of arc.
            double arc1 = System.Math.Asin(op1.Dot(op2) / (op1.Length() * op2.Length())) * 2;

            //Calculater the rad of p2 and p3
            Vector3 op3 = vec3 - vec2;
            Vector3 op4 = center - vec2;
            double arc2 = System.Math.Asin(op3.Dot(op4) / (op3.Length() * op4.Length())) * 2;

            // Worked case: (1,0), (0,1), (-1,0) give center (0,0), radius 1 and two quarter arcs
            // of PI/2 each, so rad is PI. Each part lies between -PI and PI because Asin returns
            // at most PI/2.
            rad = arc1 + arc2;
        }

    }
}
