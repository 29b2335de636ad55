/*
 * Draws temporary RobotStudio graphics for a list of machining targets and moves the robot to a
 * given target. GraphicDraw is reached through one shared instance and keeps a targetlist, which
 * turns target positions from millimetres into metres and derives a midpoint, a radius and a
 * reference frame. UpdataList must run before the preview methods, because they read that list,
 * midpoint, radius and origin. MatrixPointGraphic draws one frame as a sphere with three axis
 * arrows. RobotJump copies joint and external-axis values from a RobotTarget onto the active
 * task's mechanism.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.AppFx
{
    /// <summary>
    /// Each preview draw first removes the preview still on screen, tracked by the Points_Show and
    /// LineShow flags, so only one preview of each kind is shown at a time.
    /// </summary>
    public class GraphicDraw
    {
        /// <summary>
        /// Created in the constructor and only refilled afterwards, so the null checks below pass
        /// once the instance exists.
        /// </summary>
        private targetlist list;
        /// <summary>
        /// Kept so the next DrawPointCloud or DeletePointCloud can remove the cloud drawn last.
        /// </summary>
        private TemporaryGraphic tgPointCloud;

        /// <summary>
        /// Circle and two arcs drawn by DrawPrewviewAxisAboutZ; DeletePrewviewAxisPoints removes
        /// them.
        /// </summary>
        private TemporaryGraphic circle;
        private TemporaryGraphic arcX;
        private TemporaryGraphic arcY;
        /// <summary>
        /// True while preview frames are on screen; the three preview methods check it to clear old
        /// frames first.
        /// </summary>
        private bool Points_Show;

        private List<MatrixPointGraphic> _points = new List<MatrixPointGraphic>();
        /// <summary>
        /// Shared by the dotted line and by DrawLine, DrawCircle and DrawBox, so
        /// DeletePrewviewDotLine removes all of them together.
        /// </summary>
        private List<TemporaryGraphic> _graphics = new List<TemporaryGraphic>();
        private bool LineShow;

        /// <summary>
        /// Built eagerly; the public constructor still lets code create separate instances with
        /// their own state.
        /// </summary>
        private static GraphicDraw instance = new GraphicDraw();
        public static GraphicDraw Instance
        {
            get
            {
                return instance;
            }
        }
        
        public GraphicDraw()
        {
            list = new targetlist();
        }

        /// <summary>
        /// Replaces the targets and recomputes midpoint and radius; a null wobj makes origin fall
        /// back to the active work object each time it is read.
        /// </summary>
        public void UpdataList(List<TargetInfo> Targets, RsWorkObject wobj = null)
        {
            list.UpdataList(Targets);
            list.wobj = wobj;
        }
        /// <summary>
        /// Scans every window and keeps the last GraphicControl found, or null when there is none.
        /// </summary>
        private GraphicControl GetGraphicsControl()
        {
            GraphicControl graphicControl = null;
            foreach (Window current in UIEnvironment.Windows)
            {
                if (current.Control is GraphicControl)
                {
                    graphicControl = ((GraphicControl)current.Control);
                }
            }
            return graphicControl;
        }
        private void SetViewCenter(Vector3 center)
        {
            GraphicControl graphicControl = this.GetGraphicsControl();
            // The view moves only when the control can take focus.
            if (graphicControl.CanFocus)
            {
                graphicControl.ViewCenter(center, 0.15f);
            }
        }
        private void SetViewZoom(float amount)
        {
            GraphicControl graphicControl = this.GetGraphicsControl();
            if (graphicControl.CanFocus)
            {
                graphicControl.Zoom(amount, 0.15f);
            }
        }
        public void  SetProperViewForTargetSettings()
        {
            if(list == null)
            {
                return;
            }
        }
        /// <summary>
        /// Converts each target translation from millimetres to metres, e.g. (250, -100, 40)
        /// becomes (0.25, -0.1, 0.04); the points stay relative to the frame they are later drawn
        /// in.
        /// </summary>
        private Vector3[] vecPoints(List<TargetInfo> arrPoints)
        {
            Vector3[] vector3s = new Vector3[arrPoints.Count];
            for (int i = 0; i < arrPoints.Count; i++)
            {
                TargetInfo targetInfo = arrPoints[i];
                Vector3 vector3 = new Vector3(Convert.ToDouble(targetInfo.Mat.Translation.x) / 1000, Convert.ToDouble(targetInfo.Mat.Translation.y) / 1000, Convert.ToDouble(targetInfo.Mat.Translation.z) / 1000);
                vector3s[i] = vector3;
            }
            return vector3s;
        }

        /// <summary>
        /// Removes the previous cloud, then draws the new one in list.origin, so the points sit in
        /// the work object frame; any exception is ignored and the method returns without drawing.
        /// </summary>
        public void DrawPointCloud(List<TargetInfo> arrPoints)
        {
            Station activeStation = Project.ActiveProject as Station;
            try
            {
                if (tgPointCloud != null)
                {
                    tgPointCloud.Delete();
                }
                Vector3[] vectors = vecPoints(arrPoints);
                Matrix4 origin = list.origin;
                tgPointCloud = activeStation.TemporaryGraphics.DrawPointCloud(origin, vectors, Color.MediumSlateBlue, 2f);
            }
            catch
            {

            }
        }

        public void DeletePointCloud()
        {
            if (tgPointCloud != null)
            {
                tgPointCloud.Delete();
                // Reset to null so a second call does nothing.
                tgPointCloud = null;
            }
        }

        /// <summary>
        /// Draws a frame at the targets' midpoint, four frames at distance radis along +x, -y, -x
        /// and +y of the object frame, and a fifth along +z when With_z is true; each outer frame
        /// is turned about its own z by With_angle degrees. A red circle and two half arcs of
        /// radius radis complete the preview.
        /// </summary>
        public void DrawPrewviewAxisAboutZ( RsWorkObject wobj, bool With_z, double With_angle)
        {
            Station activeStation = Project.ActiveProject as Station;
            // Needs a prior UpdataList with at least one target; otherwise nothing is drawn.
            if (list == null || list.list == null || list.list.Count == 0)
            {
                return;
            }
            if (this.Points_Show)
            {
                this.DeletePrewviewAxisPoints();
            }
            try
            {
                Vector3 mid = list.midpoint;
                double rad = list.radis;

                // An explicit wobj overrides list.origin, which itself is the list's work object
                // or the active one.
                Matrix4 objf = wobj != null ? wobj.ObjectFrame.GlobalMatrix : list.origin;
                // midpoint holds metres in the object frame; TransformPoint moves it into world
                // coordinates to place every frame below.
                Vector4 m_Tran = new Vector4(mid.TransformPoint(objf, Matrix4.Identity), 1.0);

                Vector4 Vx = objf.x;
                Vector4 Vy = objf.y;
                Vector4 Vz = objf.z;

                // Keeps the object frame's axes but moves it to the midpoint; rad / 11 sets the
                // graphic size, e.g. radis 0.22 gives size 0.02, a sphere of radius 0.002 and
                // arrows 0.03 long.
                Matrix4 m0 = new Matrix4(Vx, Vy, Vz, m_Tran);
                this._points.Add(new MatrixPointGraphic(m0, rad / 11));



                // Point on the +x side of the circle, one radius from the center.
                Vector4 tran1 = m_Tran + objf.x * rad;
                Vector4 Vx1, Vy1, Vz1;
                if (With_z)
                {
                    Vx1 = -objf.z;
                    Vy1 = -objf.y;
                    Vz1 = -objf.x;
                }
                else
                {
                    Vx1 = -objf.z;
                    Vy1 = -objf.y;
                    Vz1 = -objf.x;
                }
                Matrix4 m1 = new Matrix4(Vx1, Vy1, Vz1, tran1);
                // Converts degrees to radians, e.g. 90 becomes π/2, and rotates about the frame's
                // own z axis through its own origin.
                m1.Rotate(m1.Translation, new Vector3(m1.z), With_angle * System.Math.PI / 180);
                this._points.Add(new MatrixPointGraphic(m1, rad / 11));



                Vector4 tran2 = m_Tran - objf.y * rad;
                Vector4 Vx2, Vy2, Vz2;
                if (With_z)
                {
                    Vx2 = objf.x;
                    Vy2 = -objf.z;
                    Vz2 = objf.y;
                }
                else
                {
                    Vx2 = -objf.z;
                    Vy2 = -objf.x;
                    Vz2 = objf.y;
                }
                Matrix4 m2 = new Matrix4(Vx2, Vy2, Vz2, tran2);
                m2.Rotate(m2.Translation, new Vector3(m2.z), With_angle * System.Math.PI / 180);
                this._points.Add(new MatrixPointGraphic(m2, rad / 11));



                Vector4 tran3 = m_Tran - objf.x * rad;
                Vector4 Vx3, Vy3, Vz3;
                if (With_z)
                {
                    Vx3 = objf.z;
                    Vy3 = -objf.y;
                    Vz3 = objf.x;
                }
                else
                {
                    Vx3 = -objf.z;
                    Vy3 = objf.y;
                    Vz3 = objf.x;
                }
                Matrix4 m3 = new Matrix4(Vx3, Vy3, Vz3, tran3);
                m3.Rotate(m3.Translation, new Vector3(m3.z), With_angle * System.Math.PI / 180);
                this._points.Add(new MatrixPointGraphic(m3, rad / 11));



                Vector4 tran4 = m_Tran + objf.y * rad;
                Vector4 Vx4 = objf.x;
                Vector4 Vy4 = objf.z;
                Vector4 Vz4 = -objf.y;
                if (With_z)
                {
                    Vx4 = objf.x;
                    Vy4 = objf.z;
                    Vz4 = -objf.y;
                }
                else
                {
                    Vx4 = -objf.z;
                    Vy4 = objf.x;
                    Vz4 = -objf.y;
                }
                Matrix4 m4 = new Matrix4(Vx4, Vy4, Vz4, tran4);
                m4.Rotate(m4.Translation, new Vector3(m4.z), With_angle * System.Math.PI / 180);
                this._points.Add(new MatrixPointGraphic(m4, rad / 11));



                // This frame is built and rotated in both cases but added to _points only when
                // With_z is true.
                Vector4 tran5 = m_Tran + objf.z * rad;
                Vector4 Vx5 = objf.x;
                Vector4 Vy5 = -objf.y;
                Vector4 Vz5 = -objf.z;            
                Matrix4 m5 = new Matrix4(Vx5, Vy5, Vz5, tran5);
                m5.Rotate(m5.Translation, new Vector3(m5.z), With_angle * System.Math.PI / 180);
                if (With_z)
                {
                    this._points.Add(new MatrixPointGraphic(m5, rad / 11));
                }
                // Circle in the plane of m0 with radius radis and line width 1.0.
                this.circle = activeStation.TemporaryGraphics.DrawCircle(m0, this.list.radis, 1.0, Color.Red);


                // m6 takes -x and z of m0 as its first two axes and m7 takes -y and z, so the two
                // arcs, each spanning 0 to π radians, are set by different axis pairs of the
                // center frame.
                Matrix4 m6 = new Matrix4(-m0.x, m0.z, m0.y, m0.t);
                this.arcX = activeStation.TemporaryGraphics.DrawArc(m6, this.list.radis, 0.0, System.Math.PI, 1.0, Color.Blue);
                Matrix4 m7 = new Matrix4(-m0.y, m0.z, -m0.x, m0.t);
                this.arcY = activeStation.TemporaryGraphics.DrawArc(m7, this.list.radis, 0.0, System.Math.PI, 1.0, Color.Green);
                this.Points_Show = true;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Draws a small frame (size 0.01) at every tenth target, indices 0, 10, 20 and so on; 25
        /// targets give three frames.
        /// </summary>
        public void DrawPrewviewFollow(double With_angle)
        {
            if(list == null || list.list == null || list.list.Count <= 0)
            {
                return;
            }
            if(Points_Show)
            {
                DeletePrewviewAxisPoints();
            }
            int index = 0;
            Matrix4 orign = list.origin;

            for (index = 0; index < list.list.Count; index = index+10)
            {
                TargetInfo targetInfo = list.list[index];
                Vector3 translation = targetInfo.Mat.Translation / 1000.0;
                // Keeps the target's axes and scales only its translation to metres; multiplying
                // by origin on the left expresses it in world coordinates.
                Matrix4 m = new Matrix4(targetInfo.Mat.x, targetInfo.Mat.y, targetInfo.Mat.z, new Vector4(translation, 1.0));
                m = orign * m;
                Matrix4 m2 = m;
                m2.Rotate(m2.Translation, new Vector3(m2.z), With_angle * System.Math.PI / 180);
                this._points.Add(new MatrixPointGraphic(m2, 0.01));
            }
            Points_Show = true;
        }
        /// <summary>
        /// Draws one larger frame (size 0.1) at the first target only, using the same transform as
        /// DrawPrewviewFollow.
        /// </summary>
        public void DrawPrewviewFixtool( double With_angle)
        {
            if (list == null || list.list == null || list.list.Count <= 0)
            {
                return;
            }
            if (this.Points_Show)
            {
                this.DeletePrewviewAxisPoints();
            }
            Matrix4 orign = list.origin;

            TargetInfo targetInfo = this.list.list[0];
            Vector3 translation = this.list.list[0].Mat.Translation / 1000.0;
            Matrix4 m = new Matrix4(targetInfo.Mat.x, targetInfo.Mat.y, targetInfo.Mat.z, new Vector4(translation, 1.0));
            m = orign * m;
            Matrix4 m2 = m;
            m2.Rotate(m2.Translation, new Vector3(m2.z), With_angle * System.Math.PI / 180);
            this._points.Add(new MatrixPointGraphic(m2, 0.1));
            this.Points_Show = true;
        }
        /// <summary>
        /// Each preview method calls this before drawing; it removes all frame graphics and resets
        /// the flag.
        /// </summary>
        public void DeletePrewviewAxisPoints()
        {
            if (this.circle != null)
            {
                this.circle.Delete();
            }
            if (this.arcX != null)
            {
                arcX.Delete();
            }
            if (this.arcY != null)
            {
                this.arcY.Delete();
            }
            foreach (MatrixPointGraphic current in this._points)
            {
                current.DeleteMatrix();
            }
            this._points.Clear();
            this.Points_Show = false;
        }

        /// <summary>
        /// Draws ten dash pairs from start along direction, normalised by its length, one step
        /// every 0.1 m; within a step the dashes cover 0 to 0.01 m and 0.04 to 0.07 m. For
        /// direction (0, 0, 2) the pattern runs along +z and ends 0.97 m from start. The view is
        /// then centred on start.
        /// </summary>
        public void DrawPrewviewDotLine(Matrix4 start, Vector3 direction, double length)
        {
            if (this.LineShow)
            {
                this.DeletePrewviewDotLine();
            }
            Station activeStation = Project.ActiveProject as Station;
            for (int i = 0; i < 10; i++)
            {
                Vector3 vector = start.Translation + direction * (0.1 * i / direction.Length());
                this._graphics.Add(activeStation.TemporaryGraphics.DrawLine(vector, vector + direction * (0.01 / direction.Length()), 2.0, Color.Red));
                this._graphics.Add(activeStation.TemporaryGraphics.DrawLine(vector + direction * (0.04 / direction.Length()), vector + direction * (0.07 / direction.Length()), 2.0, Color.Red));
            }
            this.LineShow = true;
            this.SetViewCenter(start.Translation);
        }
        /// <summary>
        /// Also removes anything added by DrawLine, DrawCircle and DrawBox, since they share
        /// _graphics.
        /// </summary>
        public void DeletePrewviewDotLine()
        {
            if (this._graphics != null)
            {
                foreach (TemporaryGraphic current in this._graphics)
                {
                    current.Delete();
                }
                this._graphics.Clear();
                this.LineShow = false;
            }
        }
        /// <summary>
        /// Stored in _graphics, so DeletePrewviewDotLine removes it too.
        /// </summary>
        public void DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            this._graphics.Add(Station.ActiveStation.TemporaryGraphics.DrawLine(start, end, width, color));
        }
        public void DrawCircle(Matrix4 center, double radius, double width, Color color)
        {
            // Rebuilds the frame from its translation and quaternion, keeping only position and
            // rotation.
            center = new Matrix4(center.Translation, center.Quaternion);
            this._graphics.Add(Station.ActiveStation.TemporaryGraphics.DrawCircle(center, radius, width, color));
        }
        public void DrawBox(Matrix4 center, Vector3 size, Color color)
        {
            // Shifts the frame back by half the size along its own axes; for size (0.2, 0.1, 0.1)
            // the origin moves by (-0.1, -0.05, -0.05) in local coordinates.
            center.TranslateLocal(-size / 2.0);
            this._graphics.Add(Station.ActiveStation.TemporaryGraphics.DrawBox(center, size, color));
        }
    }

    /// <summary>
    /// Moves the active task's robot to a RobotTarget by setting joint values directly, not by
    /// planning a motion.
    /// </summary>
    public class RobotJump
    {
        /// <summary>
        /// return true or false if the robot moved to the Robottarget
        /// </summary>
        /// <param name="rt"></param>
        /// <returns></returns>
        public static bool RobotJumpTo(RobotTarget rt)
        {
            // Returns true once both sets of values are applied; any exception gives false.
            try
            {
                double[] srobJointValues = new double[6];
                double[] sexternalAxis = new double[6];

                for (int i = 0; i < 6; i++)
                {
                    srobJointValues[i] = rt.Joints[i];
                }

                // Joint types of the active task's external axes; indices 0 to 5 are read,
                // matching the six values copied below.
                JointType[] jointTypes = Station.ActiveStation.ActiveTask.GetExternalAxisJointTypes();
                for (int i = 0; i < 6 && sexternalAxis != null; i++)
                {
                    // Undefined axes and values already at 9e+09 stay at 9e+09; linear axes go
                    // from millimetres to metres (500 becomes 0.5) and rotating axes from degrees
                    // to radians (90 becomes π/2). Any other joint type keeps 0.
                    if (jointTypes[i] == JointType.Undefined || rt.ExAxisValues[i] == 9e+09)
                    {
                        sexternalAxis[i] = 9e+09;
                    }
                    else if (jointTypes[i] == JointType.Linear)
                    {
                        sexternalAxis[i] = rt.ExAxisValues[i] / 1000.0;
                    }
                    else if (jointTypes[i] == JointType.Rotating)
                    {
                        sexternalAxis[i] = rt.ExAxisValues[i] * System.Math.PI / 180;
                    }
                }

                // An invalid config or joint is only logged; the joint values are still applied.
                if (rt.ErrorType == MotionErrorType.InvalidConfig || rt.ErrorType == MotionErrorType.InvalidJoint)
                {
                    RobotStudio.Logger.AddMessage("Invalid Config: " + rt.ErrorType.ToString());
                }

                Mechanism mechanism = Station.ActiveStation.ActiveTask.Mechanism;

                // External axes are set before the robot joints.
                Station.ActiveStation.ActiveTask.SetExternalAxisJointValues(sexternalAxis);
                mechanism.SetJointValues(srobJointValues, false);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Draws a frame as a half-transparent blue sphere of radius 0.1 × size at the origin and three
    /// arrows, red, green and blue for x, y and z, each running between the origin and a point 1.5
    /// × size along its axis.
    /// </summary>
    class MatrixPointGraphic
    {
        private TemporaryGraphic point;
        private TemporaryGraphic X_arrow;
        private TemporaryGraphic Y_arrow;
        private TemporaryGraphic Z_arrow;

        public MatrixPointGraphic(Matrix4 matrix, double size)
        {
            Station activeStation = Project.ActiveProject as Station;
            this.point = activeStation.TemporaryGraphics.DrawSphere(matrix.Translation, size * 0.1, Color.FromArgb(128, Color.Blue));
            this.X_arrow = activeStation.TemporaryGraphics.DrawArrow(matrix.Translation + new Vector3(matrix.x.x, matrix.x.y, matrix.x.z) * size * 1.5, matrix.Translation, size * 0.4, 4.0, Color.Red);
            this.Y_arrow = activeStation.TemporaryGraphics.DrawArrow(matrix.Translation + new Vector3(matrix.y.x, matrix.y.y, matrix.y.z) * size * 1.5, matrix.Translation, size * 0.4, 4.0, Color.Green);
            this.Z_arrow = activeStation.TemporaryGraphics.DrawArrow(matrix.Translation + new Vector3(matrix.z.x, matrix.z.y, matrix.z.z) * size * 1.5, matrix.Translation, size * 0.4, 4.0, Color.Blue);
        }

        /// <summary>
        /// Removes all four graphics; DeletePrewviewAxisPoints calls it once per frame and then
        /// clears its list.
        /// </summary>
        public void DeleteMatrix()
        {
            this.point.Delete();
            this.X_arrow.Delete();
            this.Y_arrow.Delete();
            this.Z_arrow.Delete();
        }
    }

    /// <summary>
    /// Holds the current targets and the values derived from them in metres, which GraphicDraw uses
    /// to place its previews.
    /// </summary>
    class targetlist
    {
        /// <summary>
        /// The caller's list itself is stored, not a copy, so later changes to it show up here.
        /// </summary>
        public List<TargetInfo> list;
        public Vector3 midpoint;
        /// <summary>
        /// Metres, and at least 0.1 after a successful UpdataList.
        /// </summary>
        public double radis;
        public RsWorkObject wobj;

        /// <summary>
        /// Worked out again on each read, so it follows the work object as it is now.
        /// </summary>
        public Matrix4 origin
        {           
            get
            {
                if (wobj == null)
                {
                    Station activeStation = Project.ActiveProject as Station;
                    return activeStation.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
                }
                else
                {
                    return wobj.ObjectFrame.GlobalMatrix;
                }
            }
        }

        /// <summary>
        /// Radius is the larger of the distances from the midpoint to the bounding box's min and
        /// max corners, at least 0.1. Targets at (0,0,0), (600,0,0) and (0,0,0) mm give midpoint
        /// (0.2,0,0), distances 0.2 and 0.4, so radis is 0.4. An empty list gives a NaN midpoint,
        /// then list[0] throws and the catch leaves radis unchanged.
        /// </summary>
        public void UpdataList(List<TargetInfo> Targets)
        {
            try
            {
                this.list = Targets;
                this.midpoint = this.GetMidPoint();
                Vector3 min = this.GetMinPoint();
                Vector3 max = this.GetMaxPoint();
                Vector3 vector = this.midpoint - min;
                Vector3 vector2 = this.midpoint - max;
                double distanceToMin = vector.Length();
                double distanceToMax = vector2.Length();
                this.radis = ((distanceToMin > distanceToMax) ? distanceToMin : distanceToMax);
                if (this.radis < 0.1)
                {
                    this.radis = 0.1;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// get mid point of the targets
        /// </summary>
        /// <returns></returns>
        private Vector3 GetMidPoint()
        {
            // Mean of all translations, converted from millimetres to metres at the end.
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            foreach (TargetInfo current in list)
            {
                x += current.Mat.Translation.x;
                y += current.Mat.Translation.y;
                z += current.Mat.Translation.z;
            }
            x /= list.Count;
            y /= list.Count;
            z /= list.Count;
            return new Vector3(x / 1000.0, y / 1000.0, z / 1000.0);
        }
        /// <summary>
        /// get min point of the targets
        /// </summary>
        /// <returns></returns>
        private Vector3 GetMinPoint()
        {
            // Minimum of each axis on its own, so the result is a bounding-box corner that need
            // not be any target; it throws on an empty list.
            double minX = list[0].Mat.Translation.x;
            double minY = list[0].Mat.Translation.y;
            double minZ = list[0].Mat.Translation.z;
            foreach (TargetInfo current in list)
            {
                if (minX > current.Mat.Translation.x)
                {
                    minX = current.Mat.Translation.x;
                }
                if (minY > current.Mat.Translation.y)
                {
                    minY = current.Mat.Translation.y;
                }
                if (minZ > current.Mat.Translation.z)
                {
                    minZ = current.Mat.Translation.z;
                }
            }
            return new Vector3(minX / 1000.0, minY / 1000.0, minZ / 1000.0);
        }
        /// <summary>
        /// get max point of the targets
        /// </summary>
        /// <returns></returns>
        private Vector3 GetMaxPoint()
        {
            // Maximum of each axis, the opposite bounding-box corner, also in metres.
            double maxX = this.list[0].Mat.Translation.x;
            double maxY = this.list[0].Mat.Translation.y;
            double maxZ = this.list[0].Mat.Translation.z;
            foreach (TargetInfo current in this.list)
            {
                if (maxX < current.Mat.Translation.x)
                {
                    maxX = current.Mat.Translation.x;
                }
                if (maxY < current.Mat.Translation.y)
                {
                    maxY = current.Mat.Translation.y;
                }
                if (maxZ < current.Mat.Translation.z)
                {
                    maxZ = current.Mat.Translation.z;
                }
            }
            return new Vector3(maxX / 1000.0, maxY / 1000.0, maxZ / 1000.0);
        }

    }
}
