using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// One calibration. The robot touches three or more points: the origin, a point on the
    /// positive X axis, then one or more points in the XY plane on the positive Y side.
    /// When the robot holds the tool, the points are touched with the tool's TCP and give the
    /// user frame of the work object; when the robot holds the work object, they are touched
    /// with the work object's origin and give the frame of the fixed tool.
    /// Frames are poses [x, y, z, q1, q2, q3, q4] (metres, unit quaternion); tool and work
    /// object are kept by name, so nothing of the station is held.
    /// </summary>
    [Serializable]
    public class CCCalibration
    {
        /// <summary>
        /// Points closer than this (metres) do not define a direction.
        /// </summary>
        public const double MinDistance = 0.001;

        private readonly List<CCCalibrationPoint> _points = new List<CCCalibrationPoint>();

        public string Name { get; set; }

        /// <summary>
        /// False: the robot holds the tool (the work object is calibrated). True: the robot holds
        /// the work object (the fixed tool is calibrated).
        /// </summary>
        public bool RobotHoldWobj { get; private set; }

        public string ToolName { get; private set; }

        public string WobjName { get; private set; }

        /// <summary>
        /// Tool frame: relative to the flange for a robot-held tool, in the controller's world
        /// for the fixed tool (the result when the robot holds the work object).
        /// </summary>
        public double[] ToolFrame { get; private set; }

        /// <summary>
        /// mass (kg), centre of gravity x, y, z (m), axes of moment q1..q4, inertia x, y, z.
        /// </summary>
        public double[] ToolLoad { get; private set; }

        /// <summary>
        /// User frame: in the controller's world for a fixed work object (the result when the
        /// robot holds the tool), relative to the flange for a robot-held one.
        /// </summary>
        public double[] UserFrame { get; private set; }

        /// <summary>
        /// Object frame, relative to the user frame.
        /// </summary>
        public double[] ObjectFrame { get; private set; }

        public List<CCCalibrationPoint> Points
        {
            get { return _points; }
        }

        /// <summary>
        /// True once Compute succeeded.
        /// </summary>
        public bool IsComputed { get; private set; }

        /// <summary>
        /// Largest distance (metres) of a plane point from the computed XY plane.
        /// </summary>
        public double MaxDeviation { get; private set; }

        public DateTime Created { get; private set; }

        /// <summary>
        /// Takes the names and the current frames and load of the tool and work object.
        /// </summary>
        public CCCalibration(string name, bool robotHoldWobj, RsToolData tool, RsWorkObject wobj)
        {
            Name = name;
            RobotHoldWobj = robotHoldWobj;
            ToolName = tool.Name;
            WobjName = wobj.Name;
            Created = DateTime.Now;

            Matrix4 world = ControllerWorld(tool.Task ?? wobj.Task);
            ToolFrame = ToPose(robotHoldWobj ? world.Inverse() * tool.Frame.GlobalMatrix : tool.Frame.Matrix);
            UserFrame = ToPose(robotHoldWobj ? wobj.UserFrame.Matrix : world.Inverse() * wobj.UserFrame.GlobalMatrix);
            ObjectFrame = ToPose(wobj.ObjectFrame.Matrix);

            RsLoadData load = tool.LoadData ?? new RsLoadData();
            ToolLoad = new double[]
            {
                load.Mass, load.Cog.x, load.Cog.y, load.Cog.z,
                load.Aom.q1, load.Aom.q2, load.Aom.q3, load.Aom.q4,
                load.Inertia.x, load.Inertia.y, load.Inertia.z
            };
        }

        /// <summary>
        /// The frame computed from the points, in the controller's world: the work object's user
        /// frame or the fixed tool's frame.
        /// </summary>
        public double[] Result
        {
            get { return RobotHoldWobj ? ToolFrame : UserFrame; }
        }

        /// <summary>
        /// Computes the frame from the points (origin, point on X, points in the XY plane) and
        /// stores it as the user frame or the fixed tool's frame. False with a message when there
        /// are fewer than three points or they do not span a plane.
        /// </summary>
        public bool Compute(out string message)
        {
            if (_points.Count < 3)
            {
                message = "At least three points are needed (origin, a point on X, a point in the XY plane); there are " + _points.Count + ".";
                return false;
            }
            Vector3 origin = _points[0].PositionVector;
            Vector3 xAxis = _points[1].PositionVector - origin;
            if (xAxis.Length() < MinDistance)
            {
                message = "Point 2 (on X) is too close to point 1 (origin).";
                return false;
            }
            xAxis.Normalize();

            // Each plane point gives a normal X x (P - origin); their mean is the Z axis.
            Vector3 zSum = Vector3.ZeroVector;
            for (int i = 2; i < _points.Count; i++)
            {
                Vector3 normal = xAxis.Cross(_points[i].PositionVector - origin);
                if (normal.Length() < MinDistance)
                {
                    message = "Point " + (i + 1) + " (in the XY plane) lies on the X axis.";
                    return false;
                }
                normal.Normalize();
                zSum = zSum + normal;
            }
            if (zSum.Length() < 0.5)
            {
                message = "The points in the XY plane lie on both sides of the X axis.";
                return false;
            }
            Vector3 zAxis = zSum;
            zAxis.Normalize();
            Vector3 yAxis = zAxis.Cross(xAxis);

            double deviation = 0;
            for (int i = 2; i < _points.Count; i++)
            {
                deviation = System.Math.Max(deviation, System.Math.Abs((_points[i].PositionVector - origin).Dot(zAxis)));
            }

            double[] frame = ToPose(new Matrix4(xAxis, yAxis, zAxis, origin));
            if (RobotHoldWobj)
            {
                ToolFrame = frame;
            }
            else
            {
                UserFrame = frame;
            }
            MaxDeviation = deviation;
            IsComputed = true;
            message = string.Empty;
            return true;
        }

        /// <summary>
        /// Puts the result into the station: the user frame of the work object, or the frame of
        /// the fixed tool, both found by name in the task. False with a message when not found.
        /// </summary>
        public bool ApplyToStation(RsTask task, out string message)
        {
            if (!IsComputed || task == null)
            {
                message = task == null ? "There is no active task." : "The calibration has no result.";
                return false;
            }
            string name = RobotHoldWobj ? ToolName : WobjName;
            RsDataDeclaration data = RobotHoldWobj ? (RsDataDeclaration)RAHelper.GetToolData(task, name) : RAHelper.GetWorkObject(task, name);
            Matrix4 world = ControllerWorld(task);
            Matrix4 result = world * ToMatrix(Result);
            if (RobotHoldWobj && data is RsToolData)
            {
                ((RsToolData)data).Frame.GlobalMatrix = result;
            }
            else if (!RobotHoldWobj && data is RsWorkObject)
            {
                ((RsWorkObject)data).UserFrame.GlobalMatrix = result;
            }
            else
            {
                message = "The task " + task.Name + " has no " + (RobotHoldWobj ? "tool data " : "work object ") + name + ".";
                return false;
            }
            message = string.Empty;
            return true;
        }

        /// <summary>
        /// The controller's world in the station: the task's wobj0, else the station's origin.
        /// </summary>
        public static Matrix4 ControllerWorld(RsTask task)
        {
            RsWorkObject wobj0 = task != null ? RAHelper.GetWorkObject(task, "wobj0") : null;
            if (wobj0 != null)
            {
                return wobj0.ObjectFrame.GlobalMatrix;
            }
            return Matrix4.Identity;
        }

        public static double[] ToPose(Matrix4 m)
        {
            Vector3 t = m.Translation;
            Quaternion q = m.Quaternion;
            return new double[] { t.x, t.y, t.z, q.q1, q.q2, q.q3, q.q4 };
        }

        public static Matrix4 ToMatrix(double[] pose)
        {
            return new Matrix4(new Vector3(pose[0], pose[1], pose[2]), new Quaternion(pose[3], pose[4], pose[5], pose[6]));
        }
    }
}
