/*
 * Shows which tool path points are reachable. It splits them into two colour groups by ErrorType
 * and draws each group as a point cloud with an identity frame: red for out-of-reach position or
 * orientation, green otherwise.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Drawing;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class ToolpathReachabilityPreview:PathPreviewBase
    {
        public static readonly Color Color_Normal = Color.Green;
        public static readonly Color Color_OutOfReach = Color.Red;

        public ToolpathReachabilityPreview()
        {

        }

        public void Draw(List<TargetInfo> nodelist, bool bContinue)
        {
            // Clearing happens before the empty-list check, so a call with bContinue false and no
            // points still removes earlier graphics. With bContinue true, new clouds are added
            // beside the old ones.
            if (!bContinue)
                Clear();

            if (nodelist == null || nodelist.Count == 0)
                return;

            try
            {
                // Both colour groups are always present, so a cloud is requested for each group
                // even when it is empty.
                Dictionary<Color, List<TargetInfo>> targetDic= ClassifyTargets(nodelist);
                foreach (Color c in targetDic.Keys)
                {
                    Vector3[] v = GetTargetPositionArrayOrigin(targetDic[c]);
                    TemporaryGraphic tg = _station.TemporaryGraphics.DrawPointCloud(Matrix4.Identity,
                        v, c, 2);
                    _tgList.Add(tg);                    
                }

            }
            catch { }
            _bShown = true;
        }

        private Color TargetColor(TargetInfo t)
        {
            Color c;
            // Only the two out-of-reach error types map to red; None and every other error type
            // map to green.
            switch (t.ErrorType)
            {
                case DRAVEVIO.Robotics.Process.Motion.MotionErrorType.None:
                    c = Color_Normal;
                    break;
                case DRAVEVIO.Robotics.Process.Motion.MotionErrorType.OutOfReachPosition:
                case MotionErrorType.OutOfReachOrientation:
                    c = Color_OutOfReach;
                    break;
                default:
                    c = Color_Normal;
                    break;
            }
            return c;
        }

        public Dictionary<Color, List<TargetInfo>> ClassifyTargets(List<TargetInfo> nodes)
        {
            Dictionary<Color, List<TargetInfo>> targetDic = new Dictionary<Color, List<TargetInfo>>();
            // Both keys are added up front, so the indexer in the loop below always finds the key
            // TargetColor returns.
            targetDic.Add(Color_Normal, new List<TargetInfo>());
            targetDic.Add(Color_OutOfReach, new List<TargetInfo>());

            foreach (TargetInfo node in nodes)
            {
                targetDic[TargetColor(node)].Add(node);
            }
            return targetDic;
        }
    }
}
