/*
 * Computes an envelope polyline of target positions in the track frame, plus evenly spaced key
 * points along it. GetEnvelopLine converts each target from mm to m and maps it from the
 * work-object frame to world, then into the track frame. It sorts the points by x then y, keeps
 * each point more than 0.01 away in x from the last kept one, and splits the result into five key
 * points spaced by x. Both lists are then mapped back to world. SplitPolylineEqually interpolates
 * at equal x steps, and SplitLineEqually divides a straight segment into equal lengths.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class LinearTrackHelper
    {
        /// <summary>
        /// 计算包络线，主要从工件坐标系转化到变位机坐标系
        /// </summary>
        /// <param name="wobjFrame">工件的坐标系</param>
        /// <param name="trackFrame">双轴变位机的坐标系</param>
        /// <param name="targets">Targets</param>
        /// <param name="planeZ">获得的包络线是一条平面折线，Z坐标可以调至planeZ</param>
        /// <param name="keyPoints">包络线上均分的关键点</param>
        /// <returns></returns>
        public static List<Vector3> GetEnvelopLine(Matrix4 wobjFrame, Matrix4 trackFrame, List<TargetInfo> targets,double planeZ, out List<Vector3> keyPoints)
        {
            List<Vector3> envelopLine = new List<Vector3>();
            List<Vector3> points = new List<Vector3>();
            {
                foreach (TargetInfo target in targets)
                {
                    // Target translations are stored in millimetres and the frames below work in
                    // metres, so the division comes first.
                    Vector3 pos = target.Mat.Translation / 1e3;//从全局坐标（毫米）到全局坐标（米）
                    Vector3 pos2 = pos.TransformPoint(wobjFrame, Matrix4.Identity);//从工件坐标系到世界坐标系
                    pos = pos2.TransformPoint(Matrix4.Identity, trackFrame);         //从世界坐标系到变位机坐标系
                    points.Add(pos);
                }
            }

            //按位置排序
            points.Sort((v1, v2) =>
            {
                // Ties in x are broken by y so the sort order is fully defined for points that
                // share an x.
                int result = v1.x.CompareTo(v2.x);
                if (result == 0)
                {
                    result = v1.y.CompareTo(v2.y);
                }
                return result;
            });

            // targets must not be empty, since the first sorted point is read unconditionally.
            envelopLine.Add(points[0]);
            //包络线计算，满足新的x小于老的x(这里说x方向比较长的话比较好)
            Vector3 oldPoint = points[0];
            for (int i = 1; i < points.Count; i++)
            {
                //取点
                var point = points[i];
                // Example: sorted x values 0, 0.005 and 0.02 keep 0 and 0.02. The gap is measured
                // from the last kept point, not the last point seen.
                if(System.Math.Abs(point.x - oldPoint.x)>0.01)
                {
                    envelopLine.Add(point);
                    oldPoint = point;
                }
            }

            // Five parts means four x steps: for a line from x = 0 to x = 2, key points fall at 0,
            // 0.5, 1, 1.5 and 2.
            keyPoints = SplitPolylineEqually(envelopLine,5);
            for (int i = 0; i < keyPoints.Count; i++)
            {
                // Key points are computed in the track frame and only then moved to world, because
                // the splitting depends on x in that frame.
                keyPoints[i] = keyPoints[i].TransformPoint(trackFrame, Matrix4.Identity);
            }

            //从变位机坐标系到世界坐标系，结果作为包络线结果
            for (int i = 0; i < envelopLine.Count; i++)
            {
                envelopLine[i] = envelopLine[i].TransformPoint(trackFrame, Matrix4.Identity);
            }

            return envelopLine;
        }
        /// <summary>
        /// 均分一个多段线，泛用性函数
        /// </summary>
        /// <param name="envelopLine"></param>
        /// <param name="partNumber"></param>
        /// <returns></returns>
        public static List<Vector3> SplitPolylineEqually(List<Vector3> envelopLine, int partNumber)
        {
            List<Vector3> points = new List<Vector3>();
            var first = envelopLine[0];
            var last = envelopLine[envelopLine.Count - 1];
            // partNumber must be at least 2, since one part divides by zero here.
            var deltaX = (last.x - first.x) / (partNumber - 1);
            points.Add(first);
            var newX = deltaX;
            // A positive step walks segments in rising x. A zero step, with first and last at the
            // same x, finds no crossing, so only first and last are returned.
            if (deltaX > 0)
            {
                for (int i = 1; i < partNumber - 1; i++)
                {
                    for (int j = 1; j < envelopLine.Count; j++)
                    {
                        var p1 = envelopLine[j - 1];
                        var p2 = envelopLine[j];
                        // Both bounds are strict, so a target x that lands exactly on a vertex
                        // matches no segment. newX then does not advance, and the remaining
                        // interior points are not added.
                        if (p1.x - first.x < newX && p2.x - first.x > newX)
                        {
                            var v = p2 - p1;
                            // Linear interpolation by x: with p1.x = 0.4, p2.x = 0.8 and a target
                            // at 0.5, the point lies a quarter of the way from p1 to p2.
                            var p = p1 + v * ((first.x + newX - p1.x) / v.x);
                            points.Add(p);
                            newX += deltaX;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Mirrors the branch above for polylines whose x falls from first to last.
                for (int i = 1; i < partNumber - 1; i++)
                {
                    for (int j = 1; j < envelopLine.Count; j++)
                    {
                        var p1 = envelopLine[j - 1];
                        var p2 = envelopLine[j];
                        if (p1.x - first.x > newX && p2.x - first.x < newX)
                        {
                            var v = p2 - p1;
                            var p = p1 + v * ((first.x + newX - p1.x) / v.x);
                            points.Add(p);
                            newX += deltaX;
                            break;
                        }
                    }
                }
            }
            points.Add(last);
            return points;
        }
        public static List<Vector3> SplitLineEqually(Vector3 first,Vector3 end,int partNumber)
        {
            List<Vector3> points = new List<Vector3>();
            Vector3 dir = end - first;
            var length = dir.Length();
            // Gives partNumber + 1 points: from (0,0,0) to (3,0,0) in 3 parts yields x = 0, 1, 2,
            // 3. A zero-length segment makes the ratio 0/0.
            var length_each = length / partNumber;
            points.Add(first);
            for (int i = 1; i < partNumber; i++)
            {
                // The ratio i*length_each/length reduces to i/partNumber, scaling the direction
                // vector itself.
                points.Add(first + dir*(i*length_each/length));
            }
            points.Add(end);
            return points;
        }
    }
}
