/*
 * Draws a reinterpolated robot path in blue as connected segments, each starting where the
 * previous node ended. Joint and linear nodes become lines, and circular nodes become arcs through
 * Target1 to Target2. Above kTracePreviewTargetLimit targets the whole path becomes one point
 * cloud in the Wobj0 user frame instead. Draw clears earlier graphics first, so each call replaces
 * the previous drawing.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Drawing;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class ReinterpolationPathPreview:PathPreviewBase
    {
        private static readonly Color COLOR = Color.Blue;
        public ReinterpolationPathPreview()
        {

        }
        
        public void Draw(List<RobotInstructionNode> nodelist)
        {
            if (nodelist == null || nodelist.Count == 0)
                return;

            Clear();
            try
            {
                // A large path becomes a single point cloud of every Target1 and Target2, placed
                // with the global matrix of Wobj0's user frame, and drawing stops there.
                if (GetTargetNumber(nodelist) > kTracePreviewTargetLimit)
                {
                    Vector3[] v = GetNodePositionArrayOrigin(nodelist);
                    TemporaryGraphic tg = _station.TemporaryGraphics.DrawPointCloud(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Wobj0.UserFrame.GlobalMatrix,
                        v, COLOR, 2.0);
                    _tgList.Add(tg);
                    _bShown = true;
                    return;
                }

                // The walk starts at the first node's end point: Target2 for a circular node,
                // Target1 otherwise.
                Vector3 tempPos = GetPositionOrigin(nodelist[0].MotionType==MoveType.Circular? nodelist[0].Target2:nodelist[0].Target1);
                int count = 0;
                foreach (RobotInstructionNode node in nodelist)
                {
                    Vector3 positionTemp;
                    switch (node.MotionType)
                    {
                        case MoveType.Linear:
                        case MoveType.Joint:
                            positionTemp = GetPositionOrigin(node.Target1);
                            // Arrows mark node 0 and then each node where count has climbed back
                            // to DRAW_ARROW_PER_POINTS; count also advances on circular nodes,
                            // which never draw arrows.
                            if (count==0||count == DRAW_ARROW_PER_POINTS)
                            {
                                DrawArrow(tempPos, positionTemp, LINE_WIDTH, COLOR);
                                count = 0;
                            }
                            else
                            {
                                DrawLine(tempPos, positionTemp, LINE_WIDTH, COLOR);
                            }
                            tempPos = positionTemp;
                            break;
                        case MoveType.Circular:
                            Vector3 positionTemp1 = GetPositionOrigin(node.Target2);
                            DrawArc(tempPos, GetPositionOrigin(node.Target1), positionTemp1, LINE_WIDTH, COLOR);
                            tempPos = positionTemp1;
                            break;
                    }
                    count++;
                }
            }
            catch { }
            // Set even when drawing stopped early on a swallowed exception; graphics added before
            // it stay in place.
            _bShown = true;
        }

        private bool IsReachable(RobotTarget target)
        {
            return target.ErrorType != MotionErrorType.OutOfReachPosition;
        }
    }
}
