/*
 * Draws a CAM tool path given as TargetInfo points. Consecutive points are joined by lines with
 * periodic direction arrows, and a CircularVia point plus the point after it form an arc from the
 * previous point. Above 10000 points the path becomes one point cloud drawn with an identity
 * frame. Neither Draw nor DrawPointCloud clears earlier graphics, so calls accumulate.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Drawing;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class ToolPathPreview : PathPreviewBase
    {
        public ToolPathPreview()
        {

        }

        public void Draw(List<TargetInfo> nodelist, Color lineColor, Color pointColor)
        {
            if (nodelist == null || nodelist.Count == 0)
                return;

            try
            {
                Vector3 tempPos = GetPositionOrigin(nodelist[0]);
                // The cloud threshold here is a fixed 10000 points rather than
                // kTracePreviewTargetLimit, and the cloud takes pointColor.
                if (nodelist.Count > 10000)
                {
                    Vector3[] v = GetTargetPositionArrayOrigin(nodelist);
                    TemporaryGraphic tg = _station.TemporaryGraphics.DrawPointCloud(Matrix4.Identity,
                        v, pointColor, 2);
                    _tgList.Add(tg);
                    _bShown = true;
                    return;
                }

                int count = 0;
                for (int i = 0; i < nodelist.Count - 1; )
                {
                    Vector3 positionTemp;
                    // Point types move one index; an arc uses the next two points as via and end
                    // and moves two. Other types move one index without drawing.
                    switch (nodelist[i + 1].Type)
                    {
                        case e_MotionType.Joint:
                        case e_MotionType.Linear:
                            positionTemp = GetPositionOrigin(nodelist[i+1]);
                            if (count == 0 || count == DRAW_ARROW_PER_POINTS)
                            {
                                DrawArrow(tempPos, positionTemp, LINE_WIDTH, lineColor);
                                count = 0;
                            }
                            else
                            {
                                DrawLine(tempPos, positionTemp, LINE_WIDTH, lineColor);
                            }
                            tempPos = positionTemp;
                            i++;
                            break;
                        case e_MotionType.CircularVia:
                            Vector3 positionTemp1 = GetPositionOrigin(nodelist[i + 2]);
                            DrawArc(tempPos, GetPositionOrigin(nodelist[i + 1]), positionTemp1, LINE_WIDTH, lineColor);
                            tempPos = positionTemp1;
                            i+=2;
                            break;
                        default:
                            i++;
                            break;
                    }
                    count++;
                }
            }
            catch { }
            // Set even if drawing stopped on a swallowed exception.
            _bShown = true;
        }

        //draw point cloud
        public void DrawPointCloud(List<TargetInfo> toolPath)
        {
            // Appends a cloud of all points in a fixed colour and, unlike Draw, leaves _bShown
            // unchanged.
            if (toolPath != null && toolPath.Count != 0)
            {
                Vector3[] v = GetTargetPositionArrayOrigin(toolPath);
                TemporaryGraphic tg = _station.TemporaryGraphics.DrawPointCloud(Matrix4.Identity,
                            v, Color.MediumSlateBlue, 2);
                _tgList.Add(tg);
            }
        }
    }
}
