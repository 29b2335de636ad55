/*
 * Draws robot instruction nodes as temporary graphics in the station, coloured by each target's
 * motion error. The one-argument Draw passes false to the two-argument Draw, which clears unless
 * continuing and then calls DrawPreview; DrawPreview also marks error targets with spheres. The
 * three-argument Draw draws segments without spheres and can force a point cloud. Above
 * kTracePreviewTargetLimit targets, the path is drawn as one point cloud per colour, grouped by
 * ClassifyTargets. Every graphic goes into the shared _tgList, so the base Show, Hide, Clear and
 * Attach act on all of it, and each drawing path sets _bShown once it finishes.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Draws the robot path coloured by each target's error status, with a point cloud per colour
    /// for large paths.
    /// </summary>
    public class RobotPathPreview:PathPreviewBase
    {
        /// <summary>
        /// These four colours are also dictionary keys in ClassifyTargets and are compared with ==
        /// in TargetColor, so they must stay distinct; two equal values would make the Add calls in
        /// ClassifyTargets throw for a duplicate key.
        /// </summary>
        public static readonly Color kColorNormal = Color.Green;
        public static readonly Color kColorOutOfReach = Color.Red;
        public static readonly Color kColorWarning = Color.Yellow;
        public static readonly Color kColorCollision = Color.Blue;

        /// <summary>
        /// All setup happens in the base constructor, which takes the active station and creates
        /// the empty graphics list.
        /// </summary>
        public RobotPathPreview()
        {

        }


        /// <summary>
        /// Also places a sphere at every target that has an error so faulty points stand out along
        /// the lines.
        /// </summary>
        private void DrawPreview(List<RobotInstructionNode> nodelist)
        {
            // Returns without clearing or touching _bShown; the public Draw overloads do any
            // clearing before calling this.
            if (nodelist == null || nodelist.Count == 0)
                return;

            // Any exception stops drawing part way; graphics already added stay in _tgList and
            // _bShown is still set afterwards.
            try
            {
                // Arc nodes count twice here, for example 1300 circular nodes with both targets
                // give 2600, which is above 2500 and so selects the point cloud.
                if (GetTargetNumber(nodelist) > kTracePreviewTargetLimit)
                {
                    // One point cloud per colour; empty colour lists are still passed to
                    // DrawPointCloud.
                    Dictionary<Color, List<RobotTarget>> targetDic = ClassifyTargets(nodelist);
                    foreach(Color c in targetDic.Keys)
                    {
                        // Positions are MatInActiveWobj translations in millimetres divided by
                        // 1000, and the cloud is placed with the identity matrix.
                        Vector3[] v = GetTargetPositionArrayOrigin(targetDic[c]);
                        TemporaryGraphic tg = _station.TemporaryGraphics.DrawPointCloud(Matrix4.Identity,
                            v, c, 2);
                        _tgList.Add(tg);
                    }
                    _bShown = true;
                    return;
                }

                // The first target is read without a null check; if it is null the exception ends
                // drawing through the catch below.
                Vector3 tempPos = GetPositionOrigin(nodelist[0].MotionType == MoveType.Circular ? nodelist[0].Target2 : nodelist[0].Target1);
                int count = 0;
                foreach (RobotInstructionNode node in nodelist)
                {
                    Vector3 positionTemp;
                    switch (node.MotionType)
                    {
                        case MoveType.Linear:
                        case MoveType.Joint:
                            positionTemp = GetPositionOrigin(node.Target1);
                            Color col=TargetColor(node.Target1);
                            // Count rises once per node of every type and resets on each arrow.
                            // For 250 linear nodes, nodes 0, 100 and 200 get arrows and the rest
                            // get lines.
                            if (count == 0 || count == DRAW_ARROW_PER_POINTS)
                            {
                                DrawArrow(tempPos, positionTemp, LINE_WIDTH, col);
                                count = 0;
                            }
                            else
                            {
                                DrawLine(tempPos, positionTemp, LINE_WIDTH, col);
                            }
                            tempPos = positionTemp;

                            // Error spheres are drawn at the segment end in the same colour as its
                            // line, so each sphere matches its target's error class.
                            if (node.Target1.HasError)
                            {
                                _tgList.Add(_station.TemporaryGraphics.DrawSphere(positionTemp, SPHERE_RADIUS, col));
                            }
                            break;
                        // For an arc node Target1 is the via point and Target2 the end point; the
                        // arc runs from the previous end through Target1 to Target2.
                        case MoveType.Circular:
                            Vector3 positionTemp1 = GetPositionOrigin(node.Target2);
                            Color c = TargetColor(node.Target2);
                            DrawArc(tempPos, GetPositionOrigin(node.Target1), positionTemp1, LINE_WIDTH, c);
                            tempPos = positionTemp1;
                            if (node.Target1.HasError)
                            {
                                // The arc via point gets its own colour, while the arc line uses
                                // the colour of its end point.
                                _tgList.Add(_station.TemporaryGraphics.DrawSphere(GetPositionOrigin(node.Target1), SPHERE_RADIUS, TargetColor(node.Target1)));
                            }
                            if (node.Target2.HasError)
                            {
                                _tgList.Add(_station.TemporaryGraphics.DrawSphere(positionTemp1, SPHERE_RADIUS, c));
                            }
                            break;
                    }
                    count++;
                }
            }
            catch { }
            // Set even when the list was drawn only in part, so a following Hide will still act on
            // the graphics in _tgList.
            _bShown = true;
        }

        /// <summary>
        /// bContinue keeps earlier graphics so several lists can build one preview;
        /// bForcePointCloud skips segment drawing whatever the size.
        /// </summary>
        public void Draw(List<RobotInstructionNode> nodelist, bool bContinue, bool bForcePointCloud)
        {
            // Clearing happens before the null check, so Draw(null, false) still removes the
            // previous preview.
            if (!bContinue)
                Clear();

            if (nodelist == null || nodelist.Count == 0)
                return;

            try
            {
                // Both conditions lead to the same per-colour point clouds; with bForcePointCloud
                // even a short path is drawn as points.
                if (GetTargetNumber(nodelist) > kTracePreviewTargetLimit||bForcePointCloud)
                {
                    Dictionary<Color, List<RobotTarget>> targetDic = ClassifyTargets(nodelist);
                    foreach (Color c in targetDic.Keys)
                    {
                        Vector3[] v = GetTargetPositionArrayOrigin(targetDic[c]);
                        TemporaryGraphic tg = _station.TemporaryGraphics.DrawPointCloud(Matrix4.Identity,
                            v, c, 2);
                        _tgList.Add(tg);
                    }
                    _bShown = true;
                    return;
                }

                Vector3 tempPos = GetPositionOrigin(nodelist[0].MotionType == MoveType.Circular ? nodelist[0].Target2 : nodelist[0].Target1);
                int count = 0;
                foreach (RobotInstructionNode node in nodelist)
                {
                    Vector3 positionTemp;
                    switch (node.MotionType)
                    {
                        case MoveType.Linear:
                        case MoveType.Joint:
                            positionTemp = GetPositionOrigin(node.Target1);
                            if (count == 0 || count == DRAW_ARROW_PER_POINTS)
                            {
                                // Colour is taken from the end target of each segment; no spheres
                                // are added on this path.
                                DrawArrow(tempPos, positionTemp, LINE_WIDTH, TargetColor(node.Target1));
                                count = 0;
                            }
                            else
                            {
                                DrawLine(tempPos, positionTemp, LINE_WIDTH, TargetColor(node.Target1));
                            }
                            tempPos = positionTemp;
                            break;
                        case MoveType.Circular:
                            Vector3 positionTemp1 = GetPositionOrigin(node.Target2);
                            DrawArc(tempPos, GetPositionOrigin(node.Target1), positionTemp1, LINE_WIDTH, TargetColor(node.Target2));
                            tempPos = positionTemp1;
                            break;
                    }
                    count++;
                }
            }
            catch { }
            _bShown = true;
        }

        /// <summary>
        /// With bContinue true, the new graphics are added to those already held, so one Clear
        /// later removes them all.
        /// </summary>
        public void Draw(List<RobotInstructionNode> nodelist, bool bContinue)
        {
            if (!bContinue)
                Clear();

            // Unlike the three-argument overload, this path also marks error targets with spheres.
            DrawPreview(nodelist);
        }

        /// <summary>
        /// Always replaces any earlier preview held by this instance.
        /// </summary>
        public void Draw(List<RobotInstructionNode> nodelist)
        {
            Draw(nodelist, false);
        }

        /// <summary>
        /// Adds frames without clearing, so they join the current preview and are removed by the
        /// next Clear; axisWidth is passed straight to DrawFrame as the line width.
        /// </summary>
        public void DrawSelection(List<RobotTarget> targets, double axisWidth)
        {
            if (null == targets || 0 == targets.Count)
                return;
            foreach (RobotTarget t in targets)
            {
                DrawFrame(t.MatInActiveWobj, axisWidth);
            }
        }

        /// <summary>
        /// Returns true for every error type except OutOfReachPosition, including
        /// OutOfReachOrientation, which TargetColor shows in the out-of-reach colour.
        /// </summary>
        private bool IsReachable(RobotTarget target)
        {
            return target.ErrorType != MotionErrorType.OutOfReachPosition;
        }

        /// <summary>
        /// Maps the error type to a colour; a target with no error but flagged Collision is also
        /// shown in the collision colour.
        /// </summary>
        private Color TargetColor(RobotTarget t)
        {
            Color c;
            // The first matching case decides the colour; error types not listed fall to the
            // default and are shown as normal.
            switch (t.ErrorType)
            {
                case DRAVEVIO.Robotics.Process.Motion.MotionErrorType.None:
                    c = RobotPathPreview.kColorNormal;
                    break;
                case DRAVEVIO.Robotics.Process.Motion.MotionErrorType.OutOfReachPosition:
                case MotionErrorType.OutOfReachOrientation:
                    c = RobotPathPreview.kColorOutOfReach;
                    break;
                case MotionErrorType.KinProgram:
                case MotionErrorType.SingularityNearJoint56_0:
                case MotionErrorType.SingularityNearJoint5:
                case MotionErrorType.SingularityNearJoint6:
                    c = RobotPathPreview.kColorWarning;
                    break;
                case MotionErrorType.Collision:
                    c = RobotPathPreview.kColorCollision;
                    break;
                default:
                    c = RobotPathPreview.kColorNormal;
                    break;
            }
            // For example, ErrorType None with Collision set gives the collision colour, while
            // KinProgram with Collision set stays the warning colour, because only a normal result
            // is overridden.
            if (c == kColorNormal && t.Collision)
                c = kColorCollision;
            return c;
        }

        /// <summary>
        /// The second target's colour is used only when the first one is normal.
        /// </summary>
        private Color TargetColor(RobotTarget t0, RobotTarget t1)
        {
            // For example, a warning t0 with an out-of-reach t1 gives the warning colour, since t1
            // is read only when t0 is normal.
            Color c = TargetColor(t0);
            if (c == kColorNormal)
                c = TargetColor(t1);
            return c;
        }

        /// <summary>
        /// All four colours are present as keys, even if empty, so lookups by TargetColor always
        /// succeed.
        /// </summary>
        public Dictionary<Color, List<RobotTarget>> ClassifyTargets(List<RobotInstructionNode> nodes)
        {
            Dictionary<Color, List<RobotTarget>> targetDic = new Dictionary<Color, List<RobotTarget>>();
            targetDic.Add(RobotPathPreview.kColorNormal, new List<RobotTarget>());
            targetDic.Add(RobotPathPreview.kColorOutOfReach, new List<RobotTarget>());
            targetDic.Add(RobotPathPreview.kColorWarning, new List<RobotTarget>());
            targetDic.Add(RobotPathPreview.kColorCollision, new List<RobotTarget>());

            // Both via and end targets of arc nodes are added; a target object referenced by two
            // nodes is added twice.
            foreach (RobotInstructionNode node in nodes)
            {
                if (null != node.Target1)
                    targetDic[TargetColor(node.Target1)].Add(node.Target1);
                if (null != node.Target2)
                    targetDic[TargetColor(node.Target2)].Add(node.Target2);
            }
            return targetDic;
        }
    }
}
