using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// One point touched by the robot: the robot's joint values when it was recorded and the
    /// position of the robot's pointer (the robot-held tool's TCP, or the origin of the
    /// robot-held work object) in the controller's world (the task's wobj0), in metres.
    /// Only numbers are kept, so the point serializes with the station.
    /// </summary>
    [Serializable]
    public class CCCalibrationPoint
    {
        /// <summary>
        /// Joint values of the task's robot: radians for rotating joints, metres for linear ones.
        /// </summary>
        public double[] JointValues { get; private set; }

        /// <summary>
        /// x, y, z in metres, in the controller's world.
        /// </summary>
        public double[] Position { get; private set; }

        public CCCalibrationPoint(double[] jointValues, double[] position)
        {
            JointValues = jointValues ?? new double[0];
            Position = position;
        }

        public Vector3 PositionVector
        {
            get { return new Vector3(Position); }
        }

        /// <summary>
        /// Records the robot's current position. The pointer is the tool's TCP when the robot
        /// holds the tool, else the origin of the work object the robot holds.
        /// </summary>
        public static CCCalibrationPoint Record(RsTask task, bool robotHoldWobj, RsToolData tool, RsWorkObject wobj)
        {
            Matrix4 pointer = robotHoldWobj ? wobj.ObjectFrame.GlobalMatrix : tool.Frame.GlobalMatrix;
            Vector3 p = pointer.Translation.TransformPoint(Matrix4.Identity, CCCalibration.ControllerWorld(task));
            double[] joints = task.Mechanism != null ? task.Mechanism.GetJointValues() : new double[0];
            return new CCCalibrationPoint(joints, new double[] { p.x, p.y, p.z });
        }
    }
}
