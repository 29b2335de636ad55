/*
 * Searches for reachable tool orientations for a list of robot targets and writes the results back
 * to them. Optimize clones the targets and, for each clone, tries rotations about the tool's local
 * Z axis until inverse kinematics succeeds and, if enabled, the pose is collision-free. For a
 * clone still flagged as colliding, it tries X rotations, each paired with a full Z search. The
 * instance is built from a CAM object and the active station, configured through its properties,
 * then Optimize runs, then UpdateTargets copies joints, matrices and flags from the clones onto
 * the same list.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Simulation;

namespace DRAVEVIO.Robotics.AppFx
{
	public class TargetOptimizer
	{

		#region Fields

		/// <summary>
		/// Indexed by each target's OperationIndex in Optimize, so that index must be a valid
		/// position in this list.
		/// </summary>
		private List<CAMOperation> _operations;
		/// <summary>
		/// Built once in the constructor and shared by every collision query of this instance.
		/// </summary>
		private RobotCollisionDetector _collisionDetector;

		#endregion

		#region Properites

		/// <summary>
		/// Filled by Optimize and read by position in UpdateTargets, so both calls need lists of
		/// matching order and length.
		/// </summary>
		public List<RobotTarget> clonedTargets { get; set; }

		public bool CollisionCheck { get; set; }

		/// <summary>
		/// Step in degrees; must be positive for the Z search loop to advance.
		/// </summary>
		public double ZStep { get; set; }

		public double ZAxisMinAngle { get; set; }

		public double ZAxisMaxAngle { get; set; }

		/// <summary>
		/// When true, X rotations turn the target about its own X axis; when false, about the X
		/// axis of the operation's workobject times the instruction's CCS matrix, through that
		/// matrix's origin.
		/// </summary>
		public bool XToolAxis { get; set; }

		public double XStep { get; set; }

		public double XAxisMinAngle { get; set; }

		public double XAxisMaxAngle { get; set; }

		/// <summary>
		/// Called with the current target index before every tenth target (0, 10, 20, ...).
		/// </summary>
		public Action<int> ReportProgress;

		/// <summary>
		/// Polled once per target after Application.DoEvents lets queued UI messages run, so a UI
		/// handler can stop the loop.
		/// </summary>
		public bool Cancelled { get; set; }

		#endregion

		#region Constructor

		public TargetOptimizer(CAMObject camObj)
		{
			_operations = new List<CAMOperation>();
			// Groups contribute all their operations. Any other object is added through an `as`
			// cast, which adds null if the object is not a CAMOperation.
			if (camObj is GeometryGroup)
			{
				// CAM group
				_operations.AddRange((camObj as GeometryGroup).GetAllOperations());
			}
			else if (camObj is CAMProgramGroup)
			{
				// Program group
				_operations.AddRange((camObj as CAMProgramGroup).GetAllOperations());
			}
			else
			{
				// CAM operation
				_operations.Add(camObj as CAMOperation);
			}
			// Needs an active station with an active task at construction time.
			_collisionDetector = CreateCollistionDetector();
		}

		#endregion

		#region Public Methods

		private RobotTarget CloneTarget(RobotTarget t)
		{
			RobotTarget target = t.Clone();
			// Copied explicitly after Clone so clones keep their link to the original target's
			// info entry.
			target.TargetInfoIndex = t.TargetInfoIndex;
			return target;
		}
		private List<RobotTarget> CloneTargets(List<RobotTarget> targets)
		{
			List<RobotTarget> cloned = new List<RobotTarget>();
			foreach (RobotTarget t in targets)
			{
				cloned.Add(CloneTarget(t));
			}
			return cloned;
		}

		public bool CheckCollision(RobotTarget target)
		{
			return _collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues);
		}

		/// <summary>
		/// Solves cur against prev, then next against cur, and returns true only if both report
		/// NoError; with next null only cur is checked. Both calls store joint and configuration
		/// results on the targets they solve.
		/// </summary>
		private bool CalculateSolution(TargetConfiguration robotPathTool, RobotTarget cur, RobotTarget prev, RobotTarget next)
		{
			bool ret = false;

			// Calculate cur (error, configuration, joint values)
			MotionErrorType errorType = robotPathTool.CalculateSolution(cur, prev);
			if (errorType == MotionErrorType.NoError)
			{
				// Calculate next
				if (next != null)
				{
					errorType = robotPathTool.CalculateSolution(next, cur);
				}

				if (errorType == MotionErrorType.NoError)
				{
					ret = true;
				}
			}

			return ret;
		}
		private bool TryRotateAroundX(TargetConfiguration robotPathTool, CAMOperation operation, RobotTarget target, RobotTarget prevTarget, RobotTarget nextTarget)
		{
			bool ret = false;
			Double curAngle = 0;

			// Search bound is the larger absolute limit, e.g. limits -30 and 20 give 30, so i
			// takes 10, 20, 30 with XStep 10: +30 is skipped as above 20, while -30 is still
			// tried.
			double max = System.Math.Max(System.Math.Abs(XAxisMinAngle), System.Math.Abs(XAxisMaxAngle));
			if (XToolAxis)
			{
				for (double i = XStep; i <= max; i += XStep)
				{
					if (i <= XAxisMaxAngle)
					{
						// Rotations are relative, so the step is i minus the angle already
						// applied: from -10 to +20 turns the matrix by 30 degrees.
						RotateMatrixLocal(ref target.MatInWobj0, Axis.AxisX, ((-curAngle) + i) * System.Math.PI / 180d);
						curAngle = i;
						// TryRotateAroundZ undoes its own Z rotation when it fails, so the next X
						// step starts from a pose holding only the X offset.
						if (TryRotateAroundZ(robotPathTool, target, prevTarget, nextTarget))
						{
							ret = true;
							break;
						}
					}
					if (-i >= XAxisMinAngle)
					{
						RotateMatrixLocal(ref target.MatInWobj0, Axis.AxisX, ((-curAngle) - i) * System.Math.PI / 180d);
						curAngle = -i;
						if (TryRotateAroundZ(robotPathTool, target, prevTarget, nextTarget))
						{
							ret = true;
							break;
						}
					}
				}
			}
			else
			{
				// Assumes the target's instruction is a CAMInstructionNode.
				CAMInstructionNode ins = target.Instruction as CAMInstructionNode;
				Matrix4 toolMat = operation.WorkobjectMtx.Multiply(ins.PositionInfo.CCSMat);
				for (double i = XStep; i <= max; i += XStep)
				{
					if (i <= XAxisMaxAngle)
					{
						target.MatInWobj0.Rotate(toolMat.Translation, toolMat.GetAxisVector(Axis.AxisX), ((-curAngle) + i) * System.Math.PI / 180d);
						curAngle = i;
						if (TryRotateAroundZ(robotPathTool, target, prevTarget, nextTarget))
						{
							ret = true;
							break;
						}
					}
					if (-i >= XAxisMinAngle)
					{
						target.MatInWobj0.Rotate(toolMat.Translation, toolMat.GetAxisVector(Axis.AxisX), ((-curAngle) - i) * System.Math.PI / 180d);
						curAngle = -i;
						if (TryRotateAroundZ(robotPathTool, target, prevTarget, nextTarget))
						{
							ret = true;
							break;
						}
					}
				}
			}
			// On failure the target keeps the last X rotation tried; Optimize then replaces it
			// with a fresh clone.
			return ret;
		}

		private bool TryRotateAroundZ(TargetConfiguration robotPathTool, RobotTarget target, RobotTarget prevTarget, RobotTarget nextTarget)
		{
			bool ret = false;
			Double curAngle = 0;
			// The unrotated pose is tried first.
			if (CalculateSolution(robotPathTool, target, prevTarget, nextTarget))
			{
				if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9e8)
				{
					if (!_collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues))
					{
						ret = true;
					}
				}
				else
				{
					ret = true;
				}
			}

			if (ret)
			{
				return true;
			}
			else
			{
				double max = System.Math.Max(System.Math.Abs(ZAxisMinAngle), System.Math.Abs(ZAxisMaxAngle));
				// Angles alternate by size: with ZStep 5 and limits -10 and 10 the order is +5,
				// -5, +10, -10.
				for (double i = ZStep; i <= max; i += ZStep)
				{
					if (i <= ZAxisMaxAngle)
					{
						RotateMatrixLocal(ref target.MatInWobj0, Axis.AxisZ, ((-curAngle) + i) * System.Math.PI / 180d);
						curAngle = i;
						if (CalculateSolution(robotPathTool, target, prevTarget, nextTarget))
						{
							if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9e8)
							{
								if (!_collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues))
								{
									ret = true;
									break;
								}
							}
							else
							{
								ret = true;
								break;
							}
						}
					}
					if (-i >= ZAxisMinAngle)
					{
						RotateMatrixLocal(ref target.MatInWobj0, Axis.AxisZ, ((-curAngle) - i) * System.Math.PI / 180d);
						curAngle = -i;
						if (CalculateSolution(robotPathTool, target, prevTarget, nextTarget))
						{
							if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9e8)
							{
								if (!_collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues))
								{
									ret = true;
									break;
								}
							}
							else
							{
								ret = true;
								break;
							}
						}
					}
				}
			}

			if (!ret)
			{
				// Turns back by the last applied offset, leaving the matrix as it was on entry.
				RotateMatrixLocal(ref target.MatInWobj0, Axis.AxisZ, (-curAngle) * System.Math.PI / 180d);
			}

			return ret;
		}




		/// <summary>
		/// Inserts a midpoint clone between the first two targets. If that point or t1 then fails
		/// with JointsOutOfRange, the sub-segment is subdivided recursively and spliced back into
		/// tmpList.
		/// </summary>
		private bool TryInterpolatelinear(TargetConfiguration robotPathTool, List<RobotTarget> tmpList)
		{
			RobotTarget t0 = tmpList[0], t1 = tmpList[1], t2 = tmpList[2];
			bool ret = false;

			Matrix4 mat0 = t0.MatInWobj0;
			Matrix4 mat1 = t1.MatInWobj0;
			double d = mat1.Translation.Distance(mat0.Translation);
			// Step is half the t0 to t1 distance; ip[1] becomes the new point.
			Interpolater ip = new Interpolater(mat0, mat1, d / 2, 0);
			RobotTarget target1 = t1.Clone();
			target1.MatInWobj0 = ip[1];
			tmpList.Insert(1, target1);
			bool succeed = CalculateSolution(robotPathTool, target1, t0, t1);
			if (!succeed && target1.ErrorType == MotionErrorType.JointsOutOfRange)
			{
				List<RobotTarget> tl = new List<RobotTarget>();
				tl.Add(t0);
				tl.Add(target1);
				tl.Add(t1);
				TryInterpolatelinear(robotPathTool, tl);
				tmpList.Remove(t0);
				tmpList.Remove(target1);
				tmpList.Remove(t1);
				tmpList.InsertRange(0, tl);
			}

			succeed = CalculateSolution(robotPathTool, t1, target1, t2);
			if (!succeed && t1.ErrorType == MotionErrorType.JointsOutOfRange)
			{
				List<RobotTarget> tl = new List<RobotTarget>();
				tl.Add(target1);
				tl.Add(t1);
				tl.Add(t2);
				TryInterpolatelinear(robotPathTool, tl);
				tmpList.Remove(target1);
				tmpList.Remove(t1);
				tmpList.Remove(t2);
				tmpList.AddRange(tl);
			}
			return ret;
		}

		private bool TryInterpolateCircular(TargetConfiguration robotPathTool, RobotTarget t0, RobotTarget t1, RobotTarget t2, RobotTarget nextTarget)
		{
			bool ret = false;
			Matrix4 mat0 = t0.MatInWobj0;
			Matrix4 mat1 = t1.MatInWobj0;
			Matrix4 mat2 = t2.MatInWobj0;
			Interpolater.GetArcInfo(mat0, mat1, mat2, out Vector3 center, out double radius, out double angle);
			// Arc length from radius times swept angle; one third of it is the interpolation step.
			double length = radius * angle;

			Interpolater ip = new Interpolater(mat0, mat1, length / 3, 0);
			List<RobotTarget> targets = new List<RobotTarget>();
			targets.Add(t0);
			// Points between the ends come from the t0 to t1 interpolation and are cloned from t1;
			// the list ends with t2 and nextTarget so every tested index has a neighbour.
			for (int i = 1; i < ip.Count - 1; i++)
			{
				RobotTarget target = t1.Clone();
				target.MatInWobj0 = ip[i];
				targets.Add(target);
			}
			targets.Add(t2);
			targets.Add(nextTarget);

			// Returns true as soon as one point solves against both of its neighbours.
			for (int i = 1; i < ip.Count; i++)
			{
				if (CalculateSolution(robotPathTool, targets[i], targets[i - 1], targets[i + 1]))
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		public void Optimize(List<RobotTarget> targets, RobotTarget leadingTarget, RobotTarget followingTarget)
		{
			// The search runs on clones, so the caller's targets stay unchanged until
			// UpdateTargets; a null list yields an empty clone list.
			clonedTargets = targets == null ? new List<RobotTarget>() : CloneTargets(targets);
			if (targets == null || targets.Count == 0)
			{
				return;
			}

			TargetConfiguration robotPathTool = null;
			PathConvertSettings settings = null;
			CAMOperation operation = null;
			int operationIndex = -1;

			// The target before the first one comes from the caller; after that each solved clone
			// feeds the next target.
			RobotTarget prevTarget = leadingTarget;
			for (int i = 0; i < clonedTargets.Count; i++)
			{
				Application.DoEvents();
				if (Cancelled)
				{
					break;
				}
				if (i % 10 == 0 && ReportProgress != null)
				{
					ReportProgress.Invoke(i);
				}

				RobotTarget target = clonedTargets[i];

				// Null for every target but the last, which is checked against followingTarget.
				RobotTarget nextTarget = (i < clonedTargets.Count - 1) ? null : followingTarget;

				// A new solver is prepared with the operation's path settings whenever
				// OperationIndex changes, so each run of consecutive targets from one operation
				// shares one solver.
				if (operationIndex != target.OperationIndex)
				{
					operationIndex = target.OperationIndex;
					robotPathTool = new TargetConfiguration();
					operation = _operations[operationIndex];
					settings = operation.GetPathConvertSetting();
					robotPathTool.PrepareCalculation(settings);
				}
				if (TryRotateAroundZ(robotPathTool, target, prevTarget, nextTarget))
				{
					target.ErrorType = MotionErrorType.NoError;
					// Recomputes the active-workobject matrix from the rotated pose using this
					// operation's settings.
					target.UpdateMatInActiveWobj(target.MatInWobj0, settings);
					if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9e8)
					{
						target.Collision = false;
					}
					prevTarget = target;
					continue;
				}
				else
				{
					// Resets the orientation from the untouched original and records the error of
					// that unrotated pose.
					target.MatInWobj0 = targets[i].MatInWobj0;
					target.ErrorType = robotPathTool.CalculateSolution(target, prevTarget);
                    // The X search runs only when collision checking is on and the target is
                    // flagged as colliding.
                    if (CollisionCheck && _collisionDetector != null && target.Collision)
					{
							if (TryRotateAroundX(robotPathTool, operation, target, prevTarget, nextTarget))
							{
								target.ErrorType = MotionErrorType.NoError;
								target.UpdateMatInActiveWobj(target.MatInWobj0, settings);
								if (target.Joints[0] > -9e8)
								{
									target.Collision = false;
								}
							}
							else
							{
								// The rotated clone is discarded and replaced in the list by a
								// fresh copy of the original, then re-solved.
								target = CloneTarget(targets[i]);
								clonedTargets[i] = target;
                                
								target.ErrorType = robotPathTool.CalculateSolution(target, prevTarget);
							}
					}
                    
					// Read from the list because target may have just been replaced.
					prevTarget = clonedTargets[i];
				}


			}
		}

		public void UpdateTargets(List<RobotTarget> targets)
		{
			if (targets == null || targets.Count == 0)
			{
				return;
			}
			// Copies six joints, six simulation joints and four configuration values per target;
			// clonedTargets must be at least as long as targets.
			for (int i = 0; i < targets.Count; i++)
			{
				RobotTarget clonedTarget = clonedTargets[i];
				RobotTarget target = targets[i];
				target.ErrorType = clonedTarget.ErrorType;
				target.MatInWobj0 = clonedTarget.MatInWobj0;
				target.MatInActiveWobj = clonedTarget.MatInActiveWobj;
				target.Collision = clonedTarget.Collision;
				for (int j = 0; j < 6; j++)
				{
					target.Joints[j] = clonedTarget.Joints[j];
					target.SimJoints[j] = clonedTarget.SimJoints[j];
				}
				for (int j = 0; j < 4; j++)
				{
					target.Config[j] = clonedTarget.Config[j];
				}
			}
		}
		#endregion

		#region Private Methods
		private RobotCollisionDetector CreateCollistionDetector()
		{
			// Looks for the collision set named "CollisionSet" in the active station and adds a
			// new, empty one if none exists, so the station is changed as a side effect.
			Mechanism robot = Station.ActiveStation.ActiveTask.Mechanism;
			RsMechanicalUnit[] exAxisList = CAMSetup.Instance.StationSettings.ExAxisList;
			// get "CollisionSet" collision set from the active station
			CollisionSet collisionSet = null;
			string csName = "CollisionSet";
			foreach (DRAVEVIO.Robotics.RobotStudio.Stations.CollisionSet cs in Station.ActiveStation.CollisionSets)
				if (cs.Name == csName)
				{
					collisionSet = cs;
					break;
				}
			// ... if the collision set doesn't exist in the current station, create it and add it to the station
			if (collisionSet == null)
			{
				collisionSet = new DRAVEVIO.Robotics.RobotStudio.Stations.CollisionSet();
				collisionSet.Name = csName;
				Station.ActiveStation.CollisionSets.Add(collisionSet);
			}
			return new RobotCollisionDetector(robot, exAxisList, collisionSet);
		}

		/// <summary>
		/// Rotates about the matrix's own axis through its own origin; angle is in radians.
		/// </summary>
		public static void RotateMatrixLocal(ref Matrix4 mat, Axis axis, double angle)
		{
			mat.Rotate(mat.Translation, mat.GetAxisVector(axis), angle);
		}

		#endregion


	}
}
