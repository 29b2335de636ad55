/*
 * Models a straight stretch of path between two key points and finds where, within its target
 * range, a given x value is crossed. Each key point is a position plus an index into a target
 * list. Direction is fixed at construction from the sign of end.x minus start.x. Assigning
 * StartPoint resets CurCurTargetIndex to the new start's index. SplitAtX relies on the start index
 * being no greater than the end index, and on the points list using the same target indices.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class KeyMotionLine
    {
        private double _splitX;
        private int _splitTargetIndex;
        //非静态变量,每次计算要初始化
        private KeyMotionPoint _startPoint;
        public MotionDir Direction { get; set; }
        public int CurTargetIndex { get; set; }
        public KeyMotionLine(KeyMotionPoint start, KeyMotionPoint end)
        {
            this.StartPoint = start;//start_end在最后gap优化中要用
            this.EndPoint = end;
            // Equal start and end x counts as Negative, and later changes to StartPoint or
            // EndPoint do not recompute it.
            this.Direction = (end.Position.x - start.Position.x) > 0 ? MotionDir.Positive : MotionDir.Negative;
            this.CurTargetIndex = start.TargetIndex;
        }
        /// <summary>
        /// result of LinearRouteSeg
        /// </summary>
        public KeyMotionPoint StartPoint
        {
            get { return this._startPoint; }
            set
            {
                this._startPoint = value;
                // The current index follows every start assignment, including the one in the
                // constructor.
                this.CurTargetIndex = this._startPoint.TargetIndex;
            }
        }

        /// <summary>
        /// result of LinearRouteSeg
        /// </summary>
        public KeyMotionPoint EndPoint { get; set; }
        public double StartX { get { return this.StartPoint.Position.x; } }
        public double EndX { get { return this.EndPoint.Position.x; } }

        public int SplitTargetIndex
        {
            get { return this._splitTargetIndex; }
        }


        /// <summary>
        /// Finds the first target index in the range past x in the travel direction; with none, Positive
        /// falls back to the end and Negative to the start.
        /// </summary>
        public void SplitAtX(double x, List<Vector3> points)
        {
            this._splitX = x;
            _splitTargetIndex = -1;
            if (this.Direction == MotionDir.Positive)
            {
                // Example: Positive with x = 2 and points 3 to 6 at x 1, 1.5, 2.5, 3 gives split
                // index 5; the comparison is strict, so a point exactly at 2 is passed over.
                for (int i = StartPoint.TargetIndex; i <= EndPoint.TargetIndex; i++)
                {
                    if (points[i].x > x)
                    {
                        _splitTargetIndex = i;
                        break;
                    }
                }
                if (_splitTargetIndex == -1)
                {
                    _splitTargetIndex = EndPoint.TargetIndex;
                }
            }
            else
            {
                // In the Negative direction, the first index whose x lies strictly below the
                // threshold is taken.
                for (int i = StartPoint.TargetIndex; i <= EndPoint.TargetIndex; i++)
                {
                    if (points[i].x < x)
                    {
                        _splitTargetIndex = i;
                        break;
                    }
                }
                if (_splitTargetIndex == -1)
                {
                    _splitTargetIndex = StartPoint.TargetIndex;
                }
            }
        }
        public double Length()
        {
            // Gives the full 3D distance, while LengthInX measures only the x extent.
            return ( StartPoint.Position - EndPoint.Position).Length();
        }
        public double LengthInX()
        {
            return System.Math.Abs(StartPoint.Position.x - EndPoint.Position.x);
        }
    }
    public class KeyMotionPoint
    {
        public int TargetIndex { get; set; }
        public Vector3 Position { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays 0 until assigned.
        /// </summary>
        public double TrackOffset { get; set; }
        public KeyMotionPoint(Vector3 position, int targetIndex)
        {
            this.Position = position;
            this.TargetIndex = targetIndex;
        }
    }
}
