/*
 * Marks robot targets with small spheres in the caller's colour, one at each node's Target1. When
 * the node targets exceed kTracePreviewTargetLimit it draws one point cloud in the Wobj0 user
 * frame instead. Draw does not Clear, so repeated calls add to the graphics already held.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Drawing;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class SphereCloudPreview : PathPreviewBase
    {
        public SphereCloudPreview()
        {

        }
 
        public void Draw(List<RobotInstructionNode> nodelist, Color color)
        {
            if (nodelist == null || nodelist.Count == 0)
                return;

            // The limit counts Target1 and Target2, and the cloud includes both, while the sphere
            // branch uses only Target1.
            if (GetTargetNumber(nodelist) > kTracePreviewTargetLimit)
            {
                Vector3[] v = GetNodePositionArrayOrigin(nodelist);
                TemporaryGraphic tg = _station.TemporaryGraphics.DrawPointCloud(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Wobj0.UserFrame.GlobalMatrix,
                    v, color, 2);
                _tgList.Add(tg);
            }
            else
            {
                TemporaryGraphic tg;
                foreach (RobotInstructionNode node in nodelist)
                {
                    tg=_station.TemporaryGraphics.DrawSphere(GetPositionOrigin(node.Target1), SPHERE_RADIUS, color);
                    _tgList.Add(tg);
                }
            }
            _bShown = true;
        }
    }
}
