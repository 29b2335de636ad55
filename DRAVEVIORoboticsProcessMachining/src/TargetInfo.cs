using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// One tool path point as parsed from a CNC/APT file (millimetres): the pose in the part,
    /// in wobj0 and in the active work object, the move type, the feed, the external axis values
    /// and the user defined events. A circle takes two points, CircularVia then Circular.
    /// </summary>
    [Serializable]
    [ProtoContract(SkipConstructor = true)]
    public class TargetInfo
    {
        /// <summary>
        /// Pose in the part (active work object) as the parser built it.
        /// </summary>
        public Matrix4 Mat;

        /// <summary>
        /// Pose as first parsed, kept so tool radius compensation can start again from it.
        /// </summary>
        public Matrix4 MatSrc;

        public Matrix4 MatInWobj0;

        public Matrix4 MatInActiveWobj;

        [ProtoMember(2)]
        public e_MotionType Type;

        /// <summary>
        /// Feed of the move ending at this point, as the parser read it.
        /// </summary>
        [ProtoMember(3)]
        public float Federate;

        /// <summary>
        /// Six external axis values (mm or degrees); RobotTarget.INVALID_EXAXIS_VALUE marks an unused axis.
        /// </summary>
        [ProtoMember(4)]
        public double[] ExAxisValues;

        [ProtoMember(5)]
        public MotionErrorType ErrorType;

        /// <summary>
        /// Set by an "its" attribute (UDEAtt.kUDEBehaviorIgnoreTrackStrategy): the track value of this
        /// point is kept as it is instead of following the track strategy.
        /// </summary>
        [ProtoMember(6)]
        public bool IgnoreLinearTrackStrategy;

        [ProtoMember(7)]
        public List<UDE> UDElist;

        [ProtoMember(8)]
        public List<UDEAtt> UDEAttList;

        /// <summary>
        /// Matrices flattened as translation then EulerZYX, in the order Mat, MatInWobj0,
        /// MatInActiveWobj, MatSrc (as RobotTarget does).
        /// </summary>
        [ProtoMember(1)]
        private double[] Buf { get; set; }

        public TargetInfo()
        {
            Mat = Matrix4.Identity;
            MatSrc = Matrix4.Identity;
            MatInWobj0 = Matrix4.Identity;
            MatInActiveWobj = Matrix4.Identity;
            Type = e_MotionType.Linear;
            ErrorType = MotionErrorType.None;
            ExAxisValues = NewExAxisValues();
            UDElist = new List<UDE>();
            UDEAttList = new List<UDEAtt>();
        }

        /// <summary>
        /// keepSource: keep mat as MatSrc, the pose tool compensation starts from.
        /// </summary>
        public TargetInfo(Matrix4 mat, bool keepSource, e_MotionType type, float feed)
            : this()
        {
            Mat = mat;
            MatInActiveWobj = mat;
            if (keepSource)
            {
                MatSrc = mat;
            }
            Type = type;
            Federate = feed;
        }

        public void AddUDEs(List<UDE> udes)
        {
            if (udes != null)
            {
                UDElist.AddRange(udes);
            }
        }

        public void AddUDEAtts(List<UDEAtt> atts)
        {
            if (atts == null)
            {
                return;
            }
            foreach (UDEAtt att in atts)
            {
                UDEAttList.Add(att);
                if (att._UDEbehavior == UDEAtt.kUDEBehaviorIgnoreTrackStrategy)
                {
                    IgnoreLinearTrackStrategy = att._value != "0" && !string.Equals(att._value, "false", StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Places the target, given in the work object, into wobj0 through the work object's user
        /// frame (metres; the target is in millimetres).
        /// </summary>
        public void UpdateMatInWobj0(Matrix4 userFrame)
        {
            TargetInfoHelper.MatM2MM(ref userFrame);
            MatInWobj0 = userFrame.Multiply(Mat);
        }

        /// <summary>
        /// As above; a positioner in the list (an external unit that is no track) carries the work
        /// object, so the user frame is taken on its flange at the current axis values.
        /// </summary>
        public void UpdateMatInWobj0(Matrix4 userFrame, RsMechanicalUnit[] exAxes)
        {
            UpdateMatInWobj0(userFrame);
            foreach (RsMechanicalUnit unit in exAxes)
            {
                if (unit != null && !RAHelper.IsTrack(unit))
                {
                    Matrix4 flange = unit.Mechanism.GetFlanges()[0].GlobalMatrix;
                    TargetInfoHelper.MatM2MM(ref flange);
                    MatInWobj0 = flange.Multiply(MatInWobj0);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the values; the lists are new but share the UDE objects, as UDE.Clone does.
        /// </summary>
        public TargetInfo Clone()
        {
            TargetInfo ti = new TargetInfo(Mat, false, Type, Federate);
            ti.MatSrc = MatSrc;
            ti.MatInWobj0 = MatInWobj0;
            ti.MatInActiveWobj = MatInActiveWobj;
            ti.ErrorType = ErrorType;
            ti.IgnoreLinearTrackStrategy = IgnoreLinearTrackStrategy;
            ti.ExAxisValues = (double[])ExAxisValues.Clone();
            ti.UDElist.AddRange(UDElist);
            ti.UDEAttList.AddRange(UDEAttList);
            return ti;
        }

        [ProtoBeforeSerialization]
        public void ProtoBeforeSerialization()
        {
            Matrix4[] mats = { Mat, MatInWobj0, MatInActiveWobj, MatSrc };
            Buf = new double[mats.Length * 6];
            for (int i = 0; i < mats.Length; i++)
            {
                Vector3 t = mats[i].Translation;
                Vector3 r = mats[i].EulerZYX;
                for (int j = 0; j < 3; j++)
                {
                    Buf[i * 6 + j] = t[j];
                    Buf[i * 6 + 3 + j] = r[j];
                }
            }
        }

        /// <summary>
        /// Protobuf skips the constructor and leaves empty members null, so they get their defaults here.
        /// </summary>
        [ProtoAfterDeserialization]
        public void ProtoAfterDeserialization()
        {
            Matrix4[] mats = { Matrix4.Identity, Matrix4.Identity, Matrix4.Identity, Matrix4.Identity };
            for (int i = 0; Buf != null && i < mats.Length && Buf.Length >= (i + 1) * 6; i++)
            {
                mats[i] = new Matrix4(new Vector3(Buf[i * 6], Buf[i * 6 + 1], Buf[i * 6 + 2]),
                    new Vector3(Buf[i * 6 + 3], Buf[i * 6 + 4], Buf[i * 6 + 5]));
            }
            Mat = mats[0];
            MatInWobj0 = mats[1];
            MatInActiveWobj = mats[2];
            MatSrc = mats[3];
            if (ExAxisValues == null || ExAxisValues.Length < 6)
            {
                ExAxisValues = NewExAxisValues();
            }
            if (UDElist == null)
            {
                UDElist = new List<UDE>();
            }
            if (UDEAttList == null)
            {
                UDEAttList = new List<UDEAtt>();
            }
        }

        private static double[] NewExAxisValues()
        {
            double[] values = new double[6];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = RobotTarget.INVALID_EXAXIS_VALUE;
            }
            return values;
        }
    }
}
