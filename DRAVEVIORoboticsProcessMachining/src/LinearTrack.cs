/*
 * Builds the joint list for a linear track from its mechanical unit's logical axes. Each joint is
 * named "mechanism:Jn" and gets its axis from AxisOfJoint by joint count and position. With three
 * joints, the second is flagged Reverse. Joints are built only once, so a later unit assignment
 * leaves the existing Joints unchanged.
 */
using System;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// linear track with at most 3 joints
    /// </summary>
    public class LinearTrack : ExternalAxis
    {
        #region Constructor
        public LinearTrack()
        {
        }
        #endregion

        #region Override Functions
        protected override void InitJoints()
        {
            if (_unit != null && this.Joints == null)
            {
                int[] logicalAxis = _unit.GetLogicalAxis();
                int jointCount = logicalAxis.Length;
                this.Joints = new Joint[jointCount];
                for (int i = 0; i < jointCount; i++)
                {
                    Joint j = new Joint(i, string.Format("{0}:J{1}", this.MechanismName, 1 + i));
                    // The row is the joint count and the column the joint position. With two
                    // joints, the first moves along Y and the second along X. More than three
                    // logical axes would index outside the table.
                    j.Axis = AxisOfJoint[jointCount, i];
                    this.Joints[i] = j;
                }
                if(3 == jointCount)
                {
                    this.Joints[1].Reverse = true;//The 2 joint in three joints track is opposite.
                }
            }

        }

        #endregion

        /// <summary>
        /// Row 0 is all None because a track with no joints has nothing to map; rows 1 to 3 assign
        /// axes from the highest joint down to X.
        /// </summary>
        public static readonly Axis[,] AxisOfJoint = new Axis[4, 3]
        {
            { Axis.None, Axis.None, Axis.None},//0
            { Axis.X,    Axis.None, Axis.None},//1
            { Axis.Y,    Axis.X,    Axis.None},//2
            { Axis.Z,    Axis.Y,    Axis.X},   //3
        };
    }

    /// <summary>
    /// joint
    /// </summary>
    public class Joint
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public Axis Axis { get; set; }
        public bool Reverse { get; set; }

        public Joint(int index, string name)
        {
            this.Index = index;
            this.Name = name;
        }

        public override string ToString()
        {
            return this.Name;
        }

    }
}
