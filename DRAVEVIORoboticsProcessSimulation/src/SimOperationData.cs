/*
 * Collects the targets of one or more simulated paths and fills in extra targets between them for
 * simulation. AddInPoints(SimPathProcedure) turns each move instruction's circle point and end
 * point into EditPoints. Each EditPoint goes into ShowPoints, into one PathNode per path, and into
 * InPoints as a SimTarget. The private counters number points across calls until Clear or
 * ResetCount runs. Interpolate is then called with an index into InPoints; it inserts generated
 * SimTargets next to stored ones and returns the next index to handle. Generated targets share the
 * EditPoint of the stored target they belong to, which lets DeleteInterpolatedPoints remove them
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows;
using RobotStudio.Services.Kinematics;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class SimOperationData
    {
        /// <summary>
        /// The simulation sequence: one SimTarget per stored point, plus the generated targets that
        /// Interpolate inserts in place.
        /// </summary>
        public List<SimTarget> InPoints;
        /// <summary>
        /// Every EditPoint added, in the order that paths and instructions were added;
        /// Simulation.Reset walks this list.
        /// </summary>
        public List<EditPoint> ShowPoints;
        /// <summary>
        /// One node per added path, titled with the path name and holding that path's EditPoints.
        /// </summary>
        public List<PathNode> PathNodes;

        public int CurrentIndex;
        /// <summary>
        /// A running number across all paths, stored as totalIndex on each point; only ResetCount
        /// sets it back.
        /// </summary>
        private int _pointCount;
        /// <summary>
        /// The number of paths added so far, stored as pathindex on each point of the next path.
        /// </summary>
        private int _pathcount;

        /// <summary>
        /// Passed as the position and orientation limits to every Interpolater this class builds.
        /// </summary>
        public double MaxDistPos = 0.02;
        public double MaxDistOri = 0.02;

        public SimOperationData()
        {
            this.ResetCount();

            this.InPoints = new List<SimTarget>();
            this.ShowPoints = new List<EditPoint>();
            this.PathNodes = new List<PathNode>();
        }

        public void Clear()
        {
            ResetCount();

            InPoints.Clear();
            ShowPoints.Clear();
            // Each node's own list is emptied too, so a PathNode still referenced elsewhere is
            // left without points.
            foreach (PathNode pathnode in PathNodes)
            {
                pathnode.Points.Clear();
            }
            PathNodes.Clear();
        }

        public void ResetCount()
        {
            _pointCount = 0;
            _pathcount = 0;
        }

        #region Properties
        /// <summary>
        /// Maps a motion error to the display error of a point that has not yet been simulated.
        /// MotionErrorType.None becomes NotReady rather than None, and any unlisted value becomes
        /// Other.
        /// </summary>
        public static ErrorType initErrorType(MotionErrorType type)
        {
            ErrorType result = ErrorType.NotReady;

            switch (type)
            {
                case MotionErrorType.None:
                    result = ErrorType.NotReady;
                    break;
                case MotionErrorType.OutsideReach:
                    result = ErrorType.OutsideReach;
                    break;
                case MotionErrorType.OutOfJointLimits:
                    result = ErrorType.OutOfRange;
                    break;
                case MotionErrorType.Singularity:
                    result = ErrorType.Singularity;
                    break;
                case MotionErrorType.WristFlip:
                    result = ErrorType.WristFlip;
                    break;
                case MotionErrorType.LargeJointChange:
                    result = ErrorType.LargeJointChange;
                    break;
                case MotionErrorType.Collision:
                    result = ErrorType.Collision;
                    break;
                default:
                    result = ErrorType.Other;
                    break;
            }

            return result;
        }

        /// <summary>
        /// For circular motion, to picks CircularTo for the end point and Circular for the circle
        /// point; any unknown motion type falls back to Linear.
        /// </summary>
        private SimMoveType TransType(MotionType type, bool to)
        {
            SimMoveType result;

            switch (type)
            {
                case MotionType.Joint:
                    result = SimMoveType.Joint;
                    break;
                case MotionType.Linear:
                    result = SimMoveType.Linear;
                    break;
                case MotionType.Circular:
                    result = (to == true) ? SimMoveType.CircularTo : SimMoveType.Circular;
                    break;
                default:
                    result = SimMoveType.Linear;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Numbers each present target of one instruction. pathindex is the current path count,
        /// totalIndex is the running count over all paths, and pointindex comes from the ref index
        /// local to the path, so a circular instruction uses two consecutive numbers. Target1 is
        /// typed with to=false and Target2 with to=true.
        /// </summary>
        private void AddInPoints(SimMoveInstruction ins, PathNode node, ref int index)
        {
            if (ins.Target1 != null)
            {
                EditPoint point = ins.Target1;
                point.pathindex = _pathcount;
                point.totalIndex = _pointCount++;
                point.pointindex = index++;
                point.mError = initErrorType(point.Intype);
                point.motionType = TransType(ins.MotionType, false);

                // AddTarget also sets point.OpPoint, linking each EditPoint to its SimTarget in
                // InPoints.
                AddTarget(point);

                ShowPoints.Add(point);
                node.Points.Add(point);
            }

            if (ins.Target2 != null)
            {
                EditPoint point = ins.Target2;
                point.pathindex = _pathcount;
                point.totalIndex = _pointCount++;
                point.pointindex = index++;
                point.mError = initErrorType(point.Intype);
                point.motionType = TransType(ins.MotionType, true);

                AddTarget(point);

                ShowPoints.Add(point);
                node.Points.Add(point);
            }
        }

        /// <summary>
        /// An instruction with neither target adds no points, and the path's node is added even
        /// when it ends up empty.
        /// </summary>
        public void AddInPoints(SimPathProcedure path)
        {
            PathNode path_node = new PathNode();
            path_node.Title = path.Name;

            int index = 0;
            foreach (SimMoveInstruction ins in path.Instructions)
            {
                AddInPoints(ins, path_node, ref index);
            }

            // The count is raised only after the loop, so every point of this path shares one
            // pathindex.
            _pathcount++;

            PathNodes.Add(path_node);
        }
        #endregion

        #region Interpolation
        /// <summary>
        /// Returns the InPoints index to handle next; index 0 has no predecessor and only advances.
        /// InterpolateFlag is set here, and generated targets already have it set, so each of those
        /// is stepped over rather than expanded again. Joint targets get no generated points and
        /// only advance.
        /// </summary>
        public int Interpolate(int index)
        {

            if (index == 0)
            {
                return 1;
            }

            if (InPoints[index].InterpolateFlag)
            {
                return (index = index + 1); //Skip interpolation if it has been processed.
            }

            InPoints[index].InterpolateFlag = true;
            // Generation always starts at the previous target's pose in work object 0.
            Matrix4 from = InPoints[index - 1].EditPoint.MatInWobj0;
            Matrix4 to;

            if (InPoints[index].motionType == SimMoveType.Circular)
            {
                //Get three target points
                if (index == (InPoints.Count - 1) || InPoints[index + 1].motionType != SimMoveType.CircularTo)
                {
                    // A circle point with no CircularTo target after it cannot form an arc, so it
                    // is left unchanged and passed over.
                    index++;
                    return index;
                }

                Matrix4 circular = InPoints[index].EditPoint.MatInWobj0;
                to = InPoints[index + 1].EditPoint.MatInWobj0;
                // The arc runs from the previous pose, through the circle point, to the end point.
                Interpolater list = new Interpolater(from, circular, to, MaxDistPos, MaxDistOri);
                EditPoint pointCir = InPoints[index].EditPoint;
                EditPoint pointTo = InPoints[index + 1].EditPoint;

                // With three or more poses, the stored circle-point target is removed and replaced
                // by generated ones; index steps back one so that insertions begin at its old
                // slot.
                if (list.Count >= 3)
                {
                    InPoints.Remove(InPoints[index]);
                    index--;
                }

                // The generated pose nearest the circle point takes over its role: it becomes the
                // EditPoint's OpPoint and is flagged as not interpolated, so
                // DeleteInterpolatedPoints keeps it.
                int pointCircularIndexInInterpolation = GetCircularPointIndexInInterpolation(list, pointCir.MatInWobj0);
                // The first and last poses repeat the previous target and the end target, so they
                // are skipped. Example: with five poses and the circle point at 4, it is removed,
                // index becomes 3, and poses 1 to 3 go to slots 4, 5 and 6. index then becomes 6
                // and 7 is returned, which is the CircularTo target.
                for (int i = 1; i < list.Count - 1; i++)
                {
                    Matrix4 mat = list[i];
                    EditPoint point = pointCir;
                    SimTarget target = InsertTarget(mat, InPoints[index], point, index + i);
                    if (i == pointCircularIndexInInterpolation)
                    {
                        point.OpPoint = target;
                        target.IsInterpolated = false;
                    }
                }

                index += list.Count - 2;
            }
            else if (InPoints[index].motionType == SimMoveType.Linear)
            {
                to = InPoints[index].EditPoint.MatInWobj0;
                Interpolater list = new Interpolater(from, to, MaxDistPos, MaxDistOri);

                for (int i = 1; i < list.Count - 1; i++)
                {
                    Matrix4 mat = list[i];
                    // The generated poses are inserted just before the linear target and all share
                    // its EditPoint. Example: four poses at index 2 insert two targets at slots 2
                    // and 3, the target moves to 4, and 5 is returned.
                    InsertTarget(mat, InPoints[index], InPoints[index].EditPoint, index + i - 1);
                }

                index += list.Count - 2;
            }

            index++;
            return index;
        }

        /// <summary>
        /// Returns the position in list of the pose whose translation lies closest to circ's
        /// translation; a tie goes to the first such pose.
        /// </summary>
        private int GetCircularPointIndexInInterpolation(Interpolater list, Matrix4 circ)
        {
            List<double> lengths = new List<double>();
            foreach (Matrix4 cur in list)
            {
                lengths.Add((cur.Translation - circ.Translation).Length());
            }
            double minLength = 100;
            foreach (double cur in lengths)
            {
                if (cur < minLength)
                    minLength = cur;
            }
            return lengths.IndexOf(minLength);
        }

        /// <summary>
        /// Delete the point interpolated by selected point.
        /// </summary>
        /// <param name="point"></param>
        public void DeleteInterpolatedPoints(EditPoint point)
        {
            // Walking backwards keeps the unvisited indices valid while items are removed; targets
            // for point that are not interpolated, such as the stored one, stay.
            for (int i = InPoints.Count - 1; i >= 0; i--)
            {
                SimTarget cur = InPoints[i];
                if (cur.EditPoint == point)
                {
                    if (cur.IsInterpolated)
                        InPoints.Remove(cur);
                }
            }
        }
        #region Target
        /// <summary>
        /// Appends a SimTarget for a stored point, copying its pose, error, joint values and
        /// external axes, and makes it the point's OpPoint.
        /// </summary>
        private SimTarget AddTarget(EditPoint point)
        {
            SimTarget target = new SimTarget(point.motionType, point);

            target.CurrMatrix = point.MatInWobj0;
            target.ErrorType = point.Intype;
            target.Joints = point.Joints;
            target.ExAngles = point.ExAngles;
            target.ExFlags = point.ExFlags;
            target.IsInterpolated = false;

            point.OpPoint = target;
            InPoints.Add(target);

            return target;
        }

        /// <summary>
        /// Works like AddTarget, but inserts at index and also clears InterpolateFlag explicitly.
        /// </summary>
        private SimTarget InsertTarget(EditPoint point, int index)
        {
            SimTarget target = new SimTarget(point.motionType, point);

            target.CurrMatrix = point.MatInWobj0;
            target.ErrorType = point.Intype;
            target.Joints = point.Joints;
            target.ExAngles = point.ExAngles;
            target.ExFlags = point.ExFlags;
            target.InterpolateFlag = false;
            target.IsInterpolated = false;

            point.OpPoint = target;
            InPoints.Insert(index, target);

            return target;
        }

        /// <summary>
        /// Builds a generated target of topoint's motion type at pose mat. Both flags are set, so
        /// Interpolate steps over it and DeleteInterpolatedPoints removes it. Only the external
        /// axis angles are copied from edit.
        /// </summary>
        private SimTarget InsertTarget(Matrix4 mat, SimTarget topoint, EditPoint edit, int index)
        {
            SimTarget point = new SimTarget(topoint.motionType, edit);

            point.CurrMatrix = mat;
            point.InterpolateFlag = true;
            point.IsInterpolated = true;
            point.ExAngles = edit.ExAngles;

            InPoints.Insert(index, point);

            return point;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// One move instruction: Target1 holds the circle point and Target2 the end point, and either
    /// may be null.
    /// </summary>
    public class SimMoveInstruction
    {
        public MotionType MotionType;

        public EditPoint Target1;
        public EditPoint Target2;

        public SimMoveInstruction(MotionType motionType)
        {
            MotionType = motionType;
        }
    }
}
