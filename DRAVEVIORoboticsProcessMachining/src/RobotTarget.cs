/*
 * Holds one robot target: its pose in three frames, its external axis values, the solved
 * configuration and joints, and its error state, all serialized with protobuf-net. The contract
 * skips the constructor and the Matrix4 fields are not protobuf members. The three poses therefore
 * travel as 18 doubles in Buf, written before serialization and turned back into matrices after
 * deserialization. The Update methods set a pose in one frame, derive the other frame, then run
 * TargetConfiguration to recompute this instance.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
	[ProtoContract(SkipConstructor = true)]
	public class RobotTarget
	{
		/// <summary>
		/// Buf holds six doubles per pose, translation then ZYX Euler angles: entries 0-5 are
		/// MatInWobj0, 6-11 are MatInActiveWobj and 12-17 are Mat. Buf is rebuilt on every
		/// serialization, so it reflects the matrices at that moment.
		/// </summary>
		[ProtoBeforeSerialization]
		public void ProtoBeforeSerialization()
		{
			this.Buf = new double[18];
			Vector3 translation = this.MatInWobj0.Translation;
			Vector3 eulerZYX = this.MatInWobj0.EulerZYX;
			for (int i = 0; i < 3; i++)
			{
				this.Buf[i] = translation[i];
			}
			for (int j = 0; j < 3; j++)
			{
				this.Buf[j + 3] = eulerZYX[j];
			}
			translation = this.MatInActiveWobj.Translation;
			eulerZYX = this.MatInActiveWobj.EulerZYX;
			for (int k = 0; k < 3; k++)
			{
				this.Buf[k + 6] = translation[k];
			}
			for (int l = 0; l < 3; l++)
			{
				this.Buf[l + 9] = eulerZYX[l];
			}
			translation = this.Mat.Translation;
			eulerZYX = this.Mat.EulerZYX;
			for (int m = 0; m < 3; m++)
			{
				this.Buf[m + 12] = translation[m];
			}
			for (int n = 0; n < 3; n++)
			{
				this.Buf[n + 15] = eulerZYX[n];
			}
		}

		/// <summary>
		/// Follows the same Buf layout in reverse. When SimJoints arrives null, it is seeded from
		/// the first six entries of Joints.
		/// </summary>
		[ProtoAfterDeserialization]
		public void ProtoAfterDeserialization()
		{
			this.MatInWobj0 = new Matrix4(new Vector3(this.Buf[0], this.Buf[1], this.Buf[2]), new Vector3(this.Buf[3], this.Buf[4], this.Buf[5]));
			this.MatInActiveWobj = new Matrix4(new Vector3(this.Buf[6], this.Buf[7], this.Buf[8]), new Vector3(this.Buf[9], this.Buf[10], this.Buf[11]));
			this.Mat = new Matrix4(new Vector3(this.Buf[12], this.Buf[13], this.Buf[14]), new Vector3(this.Buf[15], this.Buf[16], this.Buf[17]));
			if (this.SimJoints == null)
			{
				this.SimJoints = new float[6];
				for (int i = 0; i < this.SimJoints.Length; i++)
				{
					this.SimJoints[i] = this.Joints[i];
				}
			}
		}

		/// <summary>
		/// Deserialization skips constructors, so this is not run there. It sets the start state of
		/// a fresh target: index -1 and every external axis set to INVALID_EXAXIS_VALUE.
		/// </summary>
		private RobotTarget()
		{
			this.TargetInfoIndex = -1;
			this.MatInWobj0 = default(Matrix4);
			this.Mat = default(Matrix4);
			this.MatInActiveWobj = default(Matrix4);
			this.Config = new short[4];
			this.Joints = new float[6];
			this.SimJoints = new float[6];
			this.JointTarget = false;
			double[] array = new double[6];
			array[0] = INVALID_EXAXIS_VALUE;
			array[1] = INVALID_EXAXIS_VALUE;
			array[2] = INVALID_EXAXIS_VALUE;
			array[3] = INVALID_EXAXIS_VALUE;
			array[4] = INVALID_EXAXIS_VALUE;
			array[5] = INVALID_EXAXIS_VALUE;
			this.ExAxisValues = array;
		}

		/// <summary>
		/// Mat is not assigned here and keeps its default value, and all external axes start out
		/// invalid.
		/// </summary>
		public RobotTarget(Matrix4 matInActive, Matrix4 matInWobj0, double angleExAxis, int targetInfoIndex)
		{
			this.TargetInfoIndex = targetInfoIndex;
			this.MatInActiveWobj = matInActive;
			this.MatInWobj0 = matInWobj0;
			this.Config = new short[4];
			this.Joints = new float[6];
			this.SimJoints = new float[6];
			this.JointTarget = false;
			double[] array = new double[6];
			array[0] = INVALID_EXAXIS_VALUE;
			array[1] = INVALID_EXAXIS_VALUE;
			array[2] = INVALID_EXAXIS_VALUE;
			array[3] = INVALID_EXAXIS_VALUE;
			array[4] = INVALID_EXAXIS_VALUE;
			array[5] = INVALID_EXAXIS_VALUE;
			this.ExAxisValues = array;
		}

		/// <summary>
		/// Copies exactly the first six entries of exAxisValues, so the array must hold at least
		/// six. Extra entries are ignored, and the caller's array is not kept.
		/// </summary>
		public RobotTarget(Matrix4 matInActive, Matrix4 matInWobj0, Matrix4 mat, double[] exAxisValues, int targetInfoIndex)
		{
			this.TargetInfoIndex = targetInfoIndex;
			this.MatInActiveWobj = matInActive;
			this.MatInWobj0 = matInWobj0;
			this.Mat = mat;
			this.Config = new short[4];
			this.Joints = new float[6];
			this.SimJoints = new float[6];
			this.JointTarget = false;
			double[] array = new double[6];
			array[0] = INVALID_EXAXIS_VALUE;
			array[1] = INVALID_EXAXIS_VALUE;
			array[2] = INVALID_EXAXIS_VALUE;
			array[3] = INVALID_EXAXIS_VALUE;
			array[4] = INVALID_EXAXIS_VALUE;
			array[5] = INVALID_EXAXIS_VALUE;
			this.ExAxisValues = array;
			for (int i = 0; i < this.ExAxisValues.Length; i++)
			{
				this.ExAxisValues[i] = exAxisValues[i];
			}
		}

		public RobotTarget(TargetInfo targetInfo, int targetInfoIndex) : this(targetInfo.MatInActiveWobj, targetInfo.MatInWobj0, targetInfo.Mat, targetInfo.ExAxisValues, targetInfoIndex)
		{
		}

		public Matrix4 MatInRobotFrame
		{
			get
			{
				Matrix4 matInWobj = this.MatInWobj0;
				matInWobj.Translate(this.TranslationForTrack);
				return matInWobj;
			}
		}

		/// <summary>
		/// Only the reachability errors listed here count as unsolved; other error types and
		/// collisions still report solved. The static flag adds LargeJointChange to that list for
		/// every target at once.
		/// </summary>
		public bool IsSolved
		{
			get
			{
				if (RobotTarget.ConsiderLargeJointChangeAsUnreachability)
				{
					return this.ErrorType != MotionErrorType.OutOfJointLimits && this.ErrorType != MotionErrorType.OutsideReach && this.ErrorType != MotionErrorType.Singularity && this.ErrorType != MotionErrorType.LargeJointChange;
				}
				return this.ErrorType != MotionErrorType.OutOfJointLimits && this.ErrorType != MotionErrorType.OutsideReach && this.ErrorType != MotionErrorType.Singularity;
			}
		}

		/// <summary>
		/// Broader than IsSolved: any error other than None, or a collision, counts.
		/// </summary>
		public bool HasError
		{
			get
			{
				return this.ErrorType != MotionErrorType.None || this.Collision;
			}
		}

		/// <summary>
		/// Formats the first four configuration values, e.g. {0,-1,2,1} gives "[0,-1,2,1]", so
		/// Config must hold at least four entries.
		/// </summary>
		public string ConfigData
		{
			get
			{
				return string.Concat(new string[]
				{
					"[",
					this.Config[0].ToString(),
					",",
					this.Config[1].ToString(),
					",",
					this.Config[2].ToString(),
					",",
					this.Config[3].ToString(),
					"]"
				});
			}
		}

		public void GetDataFromTargetInfo(TargetInfo t)
		{
		}

		/// <summary>
		/// Only the two poses change here; Config, Joints and ErrorType keep their old values until
		/// a TargetConfiguration run.
		/// </summary>
		public void UpdateMatInActiveWobj(Matrix4 matInWobj0, PathConvertSettings settings)
		{
			this.MatInWobj0 = matInWobj0;
			double angleExAxis = RobotTarget.INVALID_EXAXIS_VALUE;
			if (settings._robotConfigSettings.RotaryTable != null)
			{
				// Logical external axes are numbered from 7, so logical axis 7 reads
				// ExAxisValues[0] and axis 12 reads ExAxisValues[5]. Without a rotary table, the
				// invalid value is passed instead.
				angleExAxis = this.ExAxisValues[settings._robotConfigSettings.RotaryTable.GetLogicalAxis()[0] - 7];
			}
			this.MatInActiveWobj = TargetConfigCalculater.CalcTargetInActiveWobj(this.MatInWobj0, angleExAxis, settings);
		}

		/// <summary>
		/// The poses must be updated before CalculateTarget, which reads them from this target.
		/// </summary>
		public void UpdateFrMatInWobj0(Matrix4 matInWobj0, PathConvertSettings settings)
		{
			this.UpdateMatInActiveWobj(matInWobj0, settings);
			TargetConfiguration targetConfiguration = new TargetConfiguration();
			targetConfiguration.PrepareCalculation(settings);
			targetConfiguration.CalculateTarget(this);
		}

		/// <summary>
		/// Same as the overload above, but passes prevTarget on to CalculateTarget.
		/// </summary>
		public void UpdateFrMatInWobj0(Matrix4 matInWobj0, PathConvertSettings settings, RobotTarget prevTarget)
		{
			this.UpdateMatInActiveWobj(matInWobj0, settings);
			TargetConfiguration targetConfiguration = new TargetConfiguration();
			targetConfiguration.PrepareCalculation(settings);
			targetConfiguration.CalculateTarget(this, prevTarget);
		}

		/// <summary>
		/// Works in the opposite direction to UpdateMatInActiveWobj. With a robot-held work object,
		/// both poses are the same. Otherwise the active pose is mapped through the work object's
		/// global matrix and then into Wobj0's frame, with both matrices first passed through
		/// MatM2MM.
		/// </summary>
		public void UpdateFrMatInActWobj(Matrix4 matInActWobj, PathConvertSettings settings)
		{
			this.MatInActiveWobj = matInActWobj;
			if (settings._robotConfigSettings.WorkObject.RobotHold)
			{
				this.MatInWobj0 = this.MatInActiveWobj;
			}
			else
			{
				Matrix4 wobjMatrix = settings._robotConfigSettings.WorkObject.ObjectFrame.GlobalMatrix;
				Matrix4 wobj0Matrix = settings._robotConfigSettings.Wobj0.ObjectFrame.GlobalMatrix;
				TargetInfoHelper.MatM2MM(ref wobjMatrix);
				TargetInfoHelper.MatM2MM(ref wobj0Matrix);
				this.MatInWobj0 = wobj0Matrix.Inverse() * (wobjMatrix * this.MatInActiveWobj);
			}
			TargetConfiguration targetConfiguration = new TargetConfiguration();
			targetConfiguration.PrepareCalculation(settings);
			targetConfiguration.CalculateTarget(this);
		}

		/// <summary>
		/// Returns the joints widened to double, or null when Joints is null.
		/// </summary>
		public double[] DoubleJoints()
		{
			double[] array = null;
			if (this.Joints != null)
			{
				array = new double[this.Joints.Length];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = this.Joints[i];
				}
			}
			return array;
		}

		/// <summary>
		/// Compares index and error type exactly, Mat and MatInWobj0 within AlmostEquals, and
		/// Config, Joints and JointTarget exactly. Config must have four entries and Joints six on
		/// both sides. MatInActiveWobj, ExAxisValues, SimJoints and Collision are not compared.
		/// </summary>
		public bool Equals(RobotTarget rt)
		{
			bool result = false;
			if (rt != null && this.TargetInfoIndex == rt.TargetInfoIndex && this.ErrorType == rt.ErrorType && this.Mat.AlmostEquals(rt.Mat) && this.MatInWobj0.AlmostEquals(rt.MatInWobj0) && this.Config.Length == 4 && this.Config.Length == rt.Config.Length)
			{
				bool same = true;
				for (int i = 0; i < this.Config.Length; i++)
				{
					if (this.Config[i] != rt.Config[i])
					{
						same = false;
						break;
					}
				}
				if (same && this.Joints.Length == 6 && this.Joints.Length == rt.Joints.Length)
				{
					same = true;
					for (int j = 0; j < this.Joints.Length; j++)
					{
						if (this.Joints[j] != rt.Joints[j])
						{
							same = false;
							break;
						}
					}
					if (same && this.JointTarget == rt.JointTarget)
					{
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The clone gets TargetInfoIndex -1 and new arrays filled element by element;
		/// OperationIndex and TrackFrame are not copied.
		/// </summary>
		public RobotTarget Clone()
		{
			RobotTarget robotTarget = new RobotTarget(this.MatInActiveWobj, this.MatInWobj0, this.Mat, this.ExAxisValues, -1);
			robotTarget.ErrorType = this.ErrorType;
			for (int i = 0; i < this.Config.Length; i++)
			{
				robotTarget.Config[i] = this.Config[i];
			}
			for (int j = 0; j < this.Joints.Length; j++)
			{
				robotTarget.Joints[j] = this.Joints[j];
			}
			for (int k = 0; k < this.SimJoints.Length; k++)
			{
				robotTarget.SimJoints[k] = this.SimJoints[k];
			}
			robotTarget.JointTarget = this.JointTarget;
			robotTarget.TranslationForTrack = this.TranslationForTrack;
			robotTarget.Collision = this.Collision;
			robotTarget.Instruction = this.Instruction;
			robotTarget.TargetName = this.TargetName;
			return robotTarget;
		}

		/// <summary>
		/// Protobuf member 6 carries the three poses in the layout written by
		/// ProtoBeforeSerialization.
		/// </summary>
		[ProtoMember(6, IsRequired = true)]
		private double[] Buf { get; set; }

		[ProtoMember(7)]
		public double[] ExAxisValues { get; set; }

		/// <summary>
		/// Collision, OperationIndex, TrackFrame, TranslationForTrack and Instruction are not
		/// protobuf members, so after a round trip they hold default values.
		/// </summary>
		public bool Collision { get; set; }

		public int OperationIndex { get; set; }

		[ProtoMember(8)]
		public string TargetName { get; set; }

		public static bool ConsiderLargeJointChangeAsUnreachability;

		/// <summary>
		/// Sentinel for an external axis that has no value.
		/// </summary>
		public const double INVALID_EXAXIS_VALUE = 9000000000.0;

		[ProtoMember(1, IsRequired = true)]
		public int TargetInfoIndex;

		public Matrix4 MatInWobj0;

		public Matrix4 MatInActiveWobj;

		public Matrix4 Mat;

		public Matrix4 TrackFrame;

		public Vector3 TranslationForTrack;

		public RobotInstructionNode Instruction;

		[ProtoMember(2, IsRequired = true)]
		public MotionErrorType ErrorType;

		[ProtoMember(3)]
		public short[] Config;

		[ProtoMember(4)]
		public float[] Joints;

		[ProtoMember(5)]
		public bool JointTarget;

		[ProtoMember(9)]
		public float[] SimJoints;
	}
}
