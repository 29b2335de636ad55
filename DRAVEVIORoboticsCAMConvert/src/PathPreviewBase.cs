/*
 * Shared base for RobotStudio path previews. Subclasses turn robot targets or tool path points
 * into temporary graphics in the active station, and record every graphic they create in _tgList.
 * Show, Hide, Attach and Clear then act on that list as a whole, with _bShown tracking visibility.
 * Positions are read from target matrices and divided by 1000 before drawing, which matches the
 * metre-valued drawing constants. Subclass Draw methods add graphics and then set _bShown to true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
namespace DRAVEVIO.Robotics.CAMConvert
{
    public abstract class PathPreviewBase
    {
        /// <summary>
        /// Target count above which the reinterpolation and sphere previews draw one point cloud
        /// instead of individual segments or spheres, which keeps the number of temporary graphics
        /// bounded.
        /// </summary>
        protected const int kTracePreviewTargetLimit = 2500;
        /// <summary>
        /// Arrow spacing for the path drawers: they put an arrow on the first segment and again
        /// whenever their counter reaches this value, and draw plain lines in between.
        /// </summary>
        protected const int DRAW_ARROW_PER_POINTS=100;
        protected const double LINE_WIDTH = 1.0;
        protected const double ARROW_TIP_LENGTH = 0.005; //5 mm
        protected const double SPHERE_RADIUS = 0.002;   //2mm
        /// <summary>
        /// Set by Draw methods once graphics exist and cleared by Hide; Show and Hide use it to
        /// skip visibility changes that would have no effect.
        /// </summary>
        protected bool _bShown;
        protected Station _station;
        /// <summary>
        /// Holds every graphic created through these helpers or by subclasses. Show, Hide, Attach
        /// and Clear reach only the graphics held here.
        /// </summary>
        protected List<TemporaryGraphic> _tgList;

        public PathPreviewBase()
        {
            // Bound once at construction; the as-cast yields null when the active project is not a
            // Station.
            _station = Project.ActiveProject as Station;
            _tgList = new List<TemporaryGraphic>();
        }

        public bool IsVisible
        {
            get
            {
                return _bShown;
            }
        }

        public void Hide()
        {
            if (!_bShown)
                return;
            foreach (TemporaryGraphic tg in _tgList)
                tg.Visible = false;

            _bShown = false;
        }

        public void Show()
        {
            if (_bShown)
                return;
            foreach (TemporaryGraphic tg in _tgList)
                tg.Visible = true;

            _bShown = true;
        }

        //Delete all temporary graphics initialized by this instance
        public void Clear()
        {
            // Each graphic is removed from the station collection and deleted, and the station
            // refreshes once after the loop rather than once per graphic.
            foreach (TemporaryGraphic tg in _tgList)
            {
                _station.TemporaryGraphics.Remove(tg);
                tg.Delete();
            }
            _station.TemporaryGraphics.Update();
            _tgList.Clear();
        }

        public void Attach(RsWorkObject wobj)
        {
            foreach (TemporaryGraphic tg in _tgList)
                tg.Attach(wobj);
        }

        public void Attach()
        {
            // The work object is read from the robot group's convert settings at call time, so
            // graphics follow whatever work object is configured then.
            RsWorkObject workObject = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings.WorkObject;
            foreach (TemporaryGraphic tg in _tgList)
                tg.Attach(workObject);
        }

        protected Vector3 GetPositionInActWobj(RobotTarget rt)
        {
            // Divides the translation of the target matrix in the active work object by 1000; e.g.
            // (1500, 0, 250) becomes (1.5, 0, 0.25), the scale the drawing constants use.
            return rt.MatInActiveWobj.Translation / 1000.0;
        }

        protected Vector3[] GetNodePositionArrayInActWobj(List<RobotInstructionNode> nodeList)
        {
            // Two passes: the first counts non-null Target1 and Target2 entries to size the array,
            // and the second fills it in node order with Target1 before Target2. E.g. a node with
            // only Target1 followed by one with both gives three points.
            int targetCount = 0;
            foreach (RobotInstructionNode node in nodeList)
            {
                if (null != node.Target1)
                    targetCount++;
                if (null != node.Target2)
                    targetCount++;
            }
            Vector3[] v = new Vector3[targetCount];
            int index = 0;
            foreach (RobotInstructionNode node in nodeList)
            {
                if (null != node.Target1)
                    v[index++] = GetPositionInActWobj(node.Target1);
                if (null != node.Target2)
                    v[index++] = GetPositionInActWobj(node.Target2);
            }
            return v;
        }

        protected Vector3 GetPositionOrigin(RobotTarget rt)
        {
            return rt.MatInActiveWobj.Translation / 1000.0;
        }

        protected Vector3 GetPositionOrigin(TargetInfo t)
        {
            return t.MatInActiveWobj.Translation / 1000.0;
        }

        protected Vector3[] GetNodePositionArrayOrigin(List<RobotInstructionNode> nodeList)
        {
            // Same two-pass layout as GetNodePositionArrayInActWobj, filled through
            // GetPositionOrigin.
            int targetCount = 0;
            foreach (RobotInstructionNode node in nodeList)
            {
                if (null != node.Target1)
                    targetCount++;
                if (null != node.Target2)
                    targetCount++;
            }
            Vector3[] v = new Vector3[targetCount];
            int index = 0;
            foreach (RobotInstructionNode node in nodeList)
            {
                if (null != node.Target1)
                    v[index++] = GetPositionOrigin(node.Target1);
                if (null != node.Target2)
                    v[index++] = GetPositionOrigin(node.Target2);
            }
            return v;
        }

        protected Vector3[] GetTargetPositionArrayOrigin(List<RobotTarget> targetList)
        {
            Vector3[] v = new Vector3[targetList.Count];
            
            for (int i = 0; i < targetList.Count; i++)
            {
                v[i] = targetList[i].MatInActiveWobj.Translation / 1000.0;
            }

            return v;
        }

        protected Vector3[] GetTargetPositionArrayOrigin(List<TargetInfo> targetList)
        {
            Vector3[] v = new Vector3[targetList.Count];

            for (int i = 0; i < targetList.Count; i++)
            {
                // Reads Mat rather than MatInActiveWobj, unlike GetPositionOrigin(TargetInfo), so
                // the points are in the frame of Mat; callers in this code draw them with an
                // identity frame.
                v[i] = targetList[i].Mat.Translation / 1000.0;
            }

            return v;
        }
 
        protected void DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            _tgList.Add(_station.TemporaryGraphics.DrawLine(start, end, width, color));
        }

        protected void DrawArrow(Vector3 start, Vector3 end, double width, Color color)
        {
            // The station call takes the points in the order end, start, and the tip length is the
            // fixed ARROW_TIP_LENGTH whatever the segment length.
            _tgList.Add(_station.TemporaryGraphics.DrawArrow(end, start, ARROW_TIP_LENGTH, width, color));
        }

        protected void DrawArc(Vector3 p1, Vector3 p2, Vector3 p3, double width, Color color)
        {
            //Get circle base
            double radius = -1.0;
            Vector3 circleCenter = new Vector3();
            Vector3 normal = new Vector3();

            // Nothing is drawn when ThreePointCircle returns false. Otherwise a frame is built at
            // the circle centre with its x axis opposite the direction to p1 and its z axis
            // opposite the normal, and each point is measured as an angle in [0, 2π) in that
            // frame.
            if (MathFunctions.ThreePointCircle(p1, p2, p3, out radius, out circleCenter, out normal))
            {
                Vector3 vecX = p1 - circleCenter;
                Vector3 vecY = normal.Cross(vecX);

                vecX.Normalize();
                vecY.Normalize();
                normal.Normalize();

                Matrix4 mat = new Matrix4(-vecX, vecY,-normal,circleCenter);
                double angle1 = GetPointAngleRelativeXAxis(mat, p1);
                double angle2 = GetPointAngleRelativeXAxis(mat, p2);
                double angle3 = GetPointAngleRelativeXAxis(mat, p3);

                double maxAngle = System.Math.Max(angle1, angle3);
                double minAngle = System.Math.Min(angle1, angle3);
                // If the middle angle lies outside the span of the start and end angles, the arc
                // through p2 crosses the 0/2π seam and is drawn in two pieces. E.g. angles 5.5,
                // 6.0, 0.5 give 5.5..2π and 0..0.5, while angles 0.5, 1.0, 2.0 give one arc
                // 0.5..2.0.
                if (angle2 > maxAngle || angle2 < minAngle)
                {
                    _tgList.Add(_station.TemporaryGraphics.DrawArc(mat, radius, maxAngle, System.Math.PI*2, width, color));
                    _tgList.Add(_station.TemporaryGraphics.DrawArc(mat, radius, 0, minAngle, width, color));
                }
                else
                {
                    _tgList.Add(_station.TemporaryGraphics.DrawArc(mat, radius, angle1, angle3, width, color));
                }
            }
        }

        //axis width: meter
        protected void DrawFrame(Matrix4 m, double width)
        {
            // The origin and each axis vector are divided by 1000, so the axis lines use the same
            // scale as the path positions.
            Vector3 start = m.Translation / 1000.0;
            _tgList.Add(_station.TemporaryGraphics.DrawLine(start, start + m.GetAxisVector(Axis.Ax) / 1000.0, width, Color.Red));
            _tgList.Add(_station.TemporaryGraphics.DrawLine(start, start + m.GetAxisVector(Axis.Ay) / 1000.0, width, Color.Green));
            _tgList.Add(_station.TemporaryGraphics.DrawLine(start, start + m.GetAxisVector(Axis.Az) / 1000.0, width, Color.Blue));
        }

        protected double GetPointAngleRelativeXAxis(Matrix4 mat, Vector3 point)
        {
            // The direction from the frame origin to the point is normalised and re-expressed in
            // mat's frame. The unsigned angle to x lies in [0, π], and points with negative y are
            // mirrored to 2π minus it; e.g. 0.5 rad below the axis becomes about 5.78. This gives
            // DrawArc a full-turn range.
            Vector3 vect = point.Subtract(mat.Translation);
            vect.Normalize();
            Vector3 fromOrigin = vect.TransformVector(Matrix4.Identity, mat);
            double angle = fromOrigin.Angle(new Vector3(1.0, 0.0, 0.0));
            if (fromOrigin.y < 0)
                angle = 2*System.Math.PI - angle;      //angle: maximum 2*M_PI
            return angle;
        }

        protected TemporaryGraphic DrawCircle(Vector3 p1, Vector3 p2, Vector3 p3, Color color)
        {
            Matrix4 m;
            double radius = 0.0;
            Vector3 circleCenter = new Vector3();
            Vector3 normal = new Vector3();

            MathFunctions.ThreePointCircle(p1, p2, p3, out radius, out circleCenter, out normal);

            Vector3 vecX = p1 - circleCenter;
            Vector3 vecY = normal.Cross(vecX);

            vecX.Normalize();
            vecY.Normalize();
            normal.Normalize();

            m = new Matrix4(-vecX, vecY, -normal, circleCenter);
            // Drawn with width 2 and returned without being added to _tgList, so Clear, Hide, Show
            // and Attach do not reach it and the caller owns it.
            return _station.TemporaryGraphics.DrawCircle(m, radius, 2, color);
        }

        /// <summary>
        /// Get the graphics control in RobotStudio.
        /// </summary>
        /// <returns>Graphics control</returns>
        public GraphicControl GetGraphicsControl()
        {
            GraphicControl control = null;
            // Scans all windows and keeps the last one whose control is a GraphicControl; the
            // result is null if there is none.
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl)
                {
                    control = (GraphicControl)window.Control;
                }
            }
            return control;
        }

        /// <summary>
        /// Center the robot view to point
        /// </summary>
        /// <param name="center">Point to center the view on</param>
        public void TranslateViewCenter(Vector3 center, float zoom)
        {
            GraphicControl control = GetGraphicsControl();
            // Acts only when a graphics control exists and can take focus, and centres the view
            // with a fixed 0.15.
            if (null != control && control.CanFocus)
            {
                control.ViewCenter(center, 0.15f);
            }
        }

        protected int GetTargetNumber(List<RobotInstructionNode> nodes)
        {
            // Counts non-null Target1 and Target2 across the nodes, the same count the node
            // position arrays are sized to; subclasses compare it with kTracePreviewTargetLimit.
            int nTargetNum = 0;
            foreach (RobotInstructionNode node in nodes)
            {
                if (node.Target1 != null)
                    nTargetNum++;
                if (node.Target2 != null)
                    nTargetNum++;
            }
            return nTargetNum;
        }
    };
}
