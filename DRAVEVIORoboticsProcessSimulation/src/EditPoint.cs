/*
 * Holds the data for robot path points under simulation. A PathNode groups EditPoint objects under
 * a title. Each EditPoint carries its poses, indices, joint values and an error state, and a
 * SimTarget links back to the EditPoint it was made for. The classes only store state; other code
 * fills the poses, joints and flags after construction. EditPoint.ToString turns the error state
 * into readable text, one flag name per line.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Groups an ordered list of edit points with a title; both fields start non-null, so a new
    /// node has an empty list and an empty title.
    /// </summary>
    public class PathNode
    {
        public List<EditPoint> Points = new List<EditPoint>();
        public string Title = string.Empty;
        public PathNode()
        { }

    }
    /// <summary>
    /// instruction struct
    /// </summary>
    public class EditPoint
    {
        public string Name{get;set;}
        /// <summary>
        /// Starts as NotReady, so a newly built point reports NotReady from ToString until another
        /// value is assigned.
        /// </summary>
        public ErrorType mError=ErrorType.NotReady;

        

        public Matrix4 Mat;

        public Matrix4 MatInWobj0;


        public SimMoveType motionType;

        /// <summary>
        /// is add doision taget already
        /// </summary>
        public bool IsReady;
        public int totalIndex;
        public int pathindex;
        public int pointindex;
       
        public int instructionindex;
        public bool Istarget1;
        public bool IsChecked;
        public SimTarget OpPoint;
        public MotionErrorType Intype;
        public double[] Joints;
        public double[] ExAngles;
        public bool[] ExFlags;
        
        /// <summary>
        /// Leaves every field at its default apart from mError, so Name and the arrays stay null.
        /// </summary>
        public EditPoint()
        { }
        /// <summary>
        /// Sets only the instruction index, the target flag and the name; poses, joints and the
        /// other indices keep their defaults until the caller assigns them.
        /// </summary>
        public EditPoint(int instructionIndex, bool isTarget1, string name)
        {
            this.instructionindex = instructionIndex;
            this.Istarget1 = isTarget1;
            this.Name = name;
        }





        /// <summary>
        /// An exact NotReady or None value returns that single name. Otherwise every flag whose
        /// bits are all present in mError is appended with a trailing newline, direct flags first
        /// and the Inter flags after them.
        /// </summary>
        public override string ToString()
        {
            string ret = string.Empty;
            if (mError ==ErrorType.NotReady )
            {
                ret = ErrorType.NotReady.ToString();
                return ret;
            }
            if (mError == ErrorType.None)
            {
                ret = ErrorType.None.ToString();
                return ret;
            }
            // If the flags use separate bits, a value of Collision together with InterSingularity
            // yields "Collision\nInterSingularity\n", and a value matching none of the checked
            // flags yields an empty string.
            if ((mError & ErrorType.Collision) == ErrorType.Collision)
            {
                ret += ErrorType.Collision.ToString() + "\n";
            }
            if ((mError & ErrorType.OutsideReach) == ErrorType.OutsideReach)
            {
                ret += ErrorType.OutsideReach.ToString() + "\n";
            }
            if ((mError & ErrorType.OutOfRange) == ErrorType.OutOfRange)
            {
                ret += ErrorType.OutOfRange.ToString() + "\n";
            }
            if ((mError & ErrorType.Singularity) == ErrorType.Singularity)
            {
                ret += ErrorType.Singularity.ToString() + "\n";
            }
            if ((mError & ErrorType.WristFlip) == ErrorType.WristFlip)
            {
                ret += ErrorType.WristFlip.ToString() + "\n";
            }
            if ((mError & ErrorType.LargeJointChange) == ErrorType.LargeJointChange)
            {
                ret += ErrorType.LargeJointChange.ToString() + "\n";
            }
            if ((mError & ErrorType.Other) == ErrorType.Other)
            {
                ret += ErrorType.Other.ToString() + "\n";
            }

            //for inter error
            if ((mError & ErrorType.InterCollision) == ErrorType.InterCollision)
            {
                ret += ErrorType.InterCollision.ToString() + "\n";
            }
            if ((mError & ErrorType.InterOutsideReach) == ErrorType.InterOutsideReach)
            {
                ret += ErrorType.InterOutsideReach.ToString() + "\n";
            }
            if ((mError & ErrorType.InterOutOfRange) == ErrorType.InterOutOfRange)
            {
                ret += ErrorType.InterOutOfRange.ToString() + "\n";
            }
            if ((mError & ErrorType.InterSingularity) == ErrorType.InterSingularity)
            {
                ret += ErrorType.InterSingularity.ToString() + "\n";
            }
            if ((mError & ErrorType.InterWristFlip) == ErrorType.InterWristFlip)
            {
                ret += ErrorType.InterWristFlip.ToString() + "\n";
            }
            if ((mError & ErrorType.InterLargeJointChange) == ErrorType.InterLargeJointChange)
            {
                ret += ErrorType.InterLargeJointChange.ToString() + "\n";
            }
            if ((mError & ErrorType.InterOther) == ErrorType.InterOther)
            {
                ret += ErrorType.InterOther.ToString() + "\n";
            }
            return ret;
        }




    }

    /// <summary>
    /// jump point for start 攻 target 2 per path
    /// </summary>
    public class SimTarget
    {
        private MotionErrorType mError;

        public MotionErrorType ErrorType
        {
            get { return mError; }
            set { mError = value; }
        }
       
        public Matrix4 CurrMatrix;
        /// <summary>
        /// arr of joint values
        /// </summary>
        private double[] JointValues;
        /// <summary>
        /// Hands out the stored array itself, so changing an element through this property changes
        /// the target's joint values.
        /// </summary>
        public double[] Joints
        {
            get{return this.JointValues;}
            set{this.JointValues=value;}
        }
        public SimMoveType motionType;
        public bool InterpolateFlag;
        public EditPoint EditPoint;
        public bool IsInterpolated;
        public double[] ExAngles;
        public bool[] ExFlags;
        /// <summary>
        /// Records the move type and a back reference to the edit point; the pose, joints and flags
        /// stay at their defaults until the caller sets them.
        /// </summary>
        public SimTarget(SimMoveType type, EditPoint target)
        {
            this.EditPoint = target;
            this.motionType = type;
        }
    }
}
