/*
 * Static helpers shared by the simulation. They locate the RAPID folder and find and log on to the
 * virtual controller that runs the active station's system. They also maintain the station's
 * collision set, resolve the via, circle and end targets of a move instruction, and map motion
 * errors to display error types. CONTROLLER caches the controller it finds in a static field that
 * TASK reads, so CONTROLLER has to be read first. The target helpers swallow exceptions and answer
 * false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System.IO;
using DRAVEVIO.Robotics.Process.Motion;
using System.Windows;


namespace DRAVEVIO.Robotics.Process.Simulation
{
	public class SimulationGlobal
	{
	    public static String VCFileFolder
	    {
	        get
	        {
	            var assemblyFolder =
	                System.Reflection.Assembly.GetExecutingAssembly().Location;
	            // Builds a RAPID folder at the root of the drive that holds the executing
	            // assembly, taking the drive letter from the first character of its path; without
	            // a drive letter (no Windows path) the RAPID folder is in the temp folder.
	            if (assemblyFolder.Length < 2 || assemblyFolder[1] != ':') return Path.Combine(Path.GetTempPath(), "RAPID");
	            // The drive branch ends with a separator and the temp branch does not; an assembly
	            // on drive D gives D:\RAPID\.
	            return string.Format(@"{0}:\RAPID\", assemblyFolder[0]);

	        }
	    }

	    /// <summary>
	    /// True only when the active task's IRC5 controller has a connection in the Available
	    /// state.
	    /// </summary>
	    public static bool VCControllerReady()
		{
			Station station = Project.ActiveProject as Station;
			RsIrc5Controller Irc5Controller = station.ActiveTask.Parent as RsIrc5Controller;
			if (Irc5Controller.ControllerConnection == null || Irc5Controller.ControllerConnection.State != global::RobotStudio.API.Internal.ApiControllerConnectionState.Available)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// format follows string.Format rules, so literal braces in the text must be doubled.
		/// </summary>
		public static void Log(string format, params object[] args)
		{
			Logger.AddMessage("[Simulation] " + string.Format(format, args));
		}

		private static NetworkScanner _scanner = null;
		private static Controller _controller = null;

		/// <summary>
		/// Rescans for virtual controllers on every read, reusing one scanner. It picks the first
		/// controller whose base directory equals the full path of the station controller's system
		/// path and that is in manual reduced speed mode. That controller is cached and logged on
		/// as the default user unless that user is already current. With no connection it returns
		/// null; with no match it returns the controller cached by an earlier read, or null.
		/// </summary>
		public static Controller CONTROLLER
		{
			get
			{
				Station station = Project.ActiveProject as Station;
				RsIrc5Controller Irc5Controller = station.ActiveTask.Parent as RsIrc5Controller;
				if (Irc5Controller.ControllerConnection == null)
				{
					return null;
				}
				string systempath = System.IO.Path.GetFullPath(Irc5Controller.SystemPath);
				if (_scanner == null)
				{
					_scanner = new NetworkScanner();
				}
				_scanner.Scan();
				ControllerInfo[] controllersInfo = _scanner.GetControllers(NetworkScannerSearchCriterias.Virtual);
				
				if (controllersInfo.Length > 0)
				{
					for (int i = 0; i < controllersInfo.Length; i++)
					{
						if (controllersInfo[i] != null && controllersInfo[i].BaseDirectory!=null && systempath == controllersInfo[i].BaseDirectory.FullName)
						{
							Controller controller = ControllerFactory.CreateFrom(controllersInfo[i]);
							if (IsControllerInReadyMode(controller))
							{
								_controller = controller;
								if (_controller.CurrentUser != null && _controller.CurrentUser.Name == UserInfo.DefaultUser.Name)
								{
									break;
								}
								else{
									_controller.Logon(UserInfo.DefaultUser);
									break;
								}
							}
							
						}
					}
				}
				return _controller;
			}
		}
		
		private static Task _task = null;
		/// <summary>
		/// Uses the cached controller rather than CONTROLLER, so it yields null until CONTROLLER
		/// has found one; the task is matched on the station's active task name.
		/// </summary>
		public static Task TASK
		{
			get
			{
				Station station = Project.ActiveProject as Station;
				_task = pvFindTaskByName(_controller, station.ActiveTask.Name);

				return _task;
			}
		}
		
		/// <summary>
		/// Returns the first task whose name matches exactly, or null when there is none or con is
		/// null.
		/// </summary>
		private static Task pvFindTaskByName(Controller con, string TaskName)
		{
			if (con == null)
			{
				return null;
			}
			Task[] tasks = con.Rapid.GetTasks();
			for (int i = 0; i < tasks.Length; i++)
			{
				if (tasks[i].Name == TaskName)
				{
					return tasks[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Ready means connected and running at the manual reduced speed level; any other level
		/// fails.
		/// </summary>
		private static bool IsControllerInReadyMode(Controller Cont)
		{
			if (Cont == null)
			{
				return false;
			}

			if (Cont.Connected == false)
			{
				return false;
			}

			if (Cont.RunLevel != Level.ManualReducedSpeed )
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Get the station's CollisionSet, creating it when it does not exist
		/// </summary>
		public static CollisionSet GetStationCollisionSet()
		{
			CollisionSet set = new CollisionSet();
			set.Name = "CollisionSet";
			// The lookup is by the fixed name only: an existing set is returned as it is,
			// otherwise the new empty set is registered.
			CollisionSet contained = CollisionSetContains(set);
			if (contained != null)
			{
				set = contained;
			}
			else
			{
				ResetCollisionSet(set);
			}
			return set;
		}

		/// <summary>
		/// Forces cs's name and adds it to the station, first removing the first existing set of
		/// that name.
		/// </summary>
		public static void ResetCollisionSet(CollisionSet cs)
		{
			cs.Name = "CollisionSet";
			Station station = Project.ActiveProject as Station;
			CollisionSet contained = CollisionSetContains(cs);
			if (contained == null)
			{
				station.CollisionSets.Add(cs);
			}
			else
			{
				station.CollisionSets.Remove(contained);
				station.CollisionSets.Add(cs);
			}
		}

		/// <summary>
		/// Returns the first station collision set with the same name, or null.
		/// </summary>
		private static CollisionSet CollisionSetContains(CollisionSet cs)
		{
			Station station = Project.ActiveProject as Station;
			foreach (CollisionSet cur in station.CollisionSets)
			{
				if (cur.Name == cs.Name)
				{
					return cur;
				}
			}
			return null;
		}
		
		#region RAPID Modu of VirtualController
		public static String VCEntryPoint = "mppSim";
		public static String VCModulename = "mPpTempSim";
		#endregion
		
		/// <summary>
		/// The via, circle and end checks share one rule. They answer false for an instruction
		/// without a parent, a missing argument, a value containing "(" or any exception, and true
		/// otherwise.
		/// </summary>
		public static bool HasViaPoint(RsMoveInstruction moveIns)
		{
			try
			{
				if (moveIns.Parent == null)
				{
					return false;
				}
				RsInstructionArgument arg = moveIns.GetViaPointArgument();
				if (arg != null)
				{
					if (arg.Value.Contains("("))
					{
						return false;
					}
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		public static bool HasCircPoint(RsMoveInstruction moveIns)
		{
			try
			{
				if (moveIns.Parent == null)
				{
					return false;
				}
				RsInstructionArgument arg = moveIns.GetCirPointArgument();
				if (arg != null)
				{
					if (arg.Value.Contains("("))
					{
						return false;
					}
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		public static bool HasToPoint(RsMoveInstruction moveIns)
		{
			try
			{
				if (moveIns.Parent == null)
				{
					return false;
				}
				RsInstructionArgument arg = moveIns.GetToPointArgument();
				if (arg != null)
				{
					if (arg.Value.Contains("("))
					{
						return false;
					}
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Resolves the argument value to station targets and returns the first one; null when the
		/// argument is missing, nothing matches or any call throws.
		/// </summary>
		public static RsTarget ViaPoint(RsMoveInstruction moveIns)
		{
			try
			{

				RsInstructionArgument arg = moveIns.GetViaPointArgument();
				if (arg == null)
				{
					return null;
				}
				RsTarget[] targets = Station.ActiveStation.ActiveTask.FindTargetsByRobTarget(arg.Value);
				if (targets.Length > 0)
				{
					return targets[0];
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The same lookup as ViaPoint, applied to the circle point argument.
		/// </summary>
		public static RsTarget CircPoint(RsMoveInstruction moveIns)
		{
			try
			{
				Station station = Project.ActiveProject as Station;
				RsTask task = station.ActiveTask;

				RsInstructionArgument arg = moveIns.GetCirPointArgument();
				if (arg == null)
				{
					return null;
				}

				RsTarget[] targets = task.FindTargetsByRobTarget(arg.Value);
				if (targets.Length > 0)
				{
					return targets[0];
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The same lookup as ViaPoint, applied to the end point argument.
		/// </summary>
		public static RsTarget ToPoint(RsMoveInstruction moveIns)
		{
			try
			{
				Station station = Project.ActiveProject as Station;
				RsTask task = station.ActiveTask;

				RsInstructionArgument arg = moveIns.GetToPointArgument();
				if (arg == null)
				{
					return null;
				}

				RsTarget[] targets = task.FindTargetsByRobTarget(arg.Value);
				if (targets.Length > 0)
				{
					return targets[0];
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Judge if the TableCell is showed with color.
		/// </summary>
		/// <returns>The color of TableCell</returns>
		public static ErrorType GetPriorityType(ErrorType type)
		{
			// After the NotReady check, the numeric value is bucketed by ascending thresholds. 0
			// gives None, 1 and below InterCollision, 2 to 3 Collision, 4 to 31 InterWristFlip, 32
			// to 63 InterSingularity, 64 to 511 WristFlip, 512 to 1023 Singularity, 1024 to 4095
			// InterOutsideReach and 4096 to 16383 OutsideReach. 16384 or more stays NotReady.
			// Example: 100 gives WristFlip.
			ErrorType rs = ErrorType.NotReady;
			int value = (int)type;

			if (type == ErrorType.NotReady)
			{
				rs = ErrorType.NotReady;
			}
			else if (value == 0)
			{
				rs = ErrorType.None;	//None - White
			}
			else if (value < 2)
			{
				rs = ErrorType.InterCollision;
			}
			else if (value < 4)
			{
				rs = ErrorType.Collision;
			}
			else if (value < 32)
			{
				rs = ErrorType.InterWristFlip;
			}
			else if (value < 64)
			{
				rs = ErrorType.InterSingularity;
			}
			else if (value < 512)
			{
				rs = ErrorType.WristFlip;
			}
			else if (value < 1024)
			{
				rs = ErrorType.Singularity;
			}
			else if (value < 4096)
			{
				rs = ErrorType.InterOutsideReach;
			}
			else if (value < 16384)
			{
				rs = ErrorType.OutsideReach;
			}

			return rs;
		}

		/// <summary>
		/// Unlike initErrorType, None maps to None here. isInter picks the Inter variant of each
		/// error, and unlisted values become Other or InterOther.
		/// </summary>
		public static ErrorType ErrorTrans(MotionErrorType type, bool isInter)
		{
			ErrorType rs;

			switch (type)
			{
				case MotionErrorType.None:
					rs = ErrorType.None;
					break;
				case MotionErrorType.OutsideReach:
					rs = isInter ? ErrorType.InterOutsideReach : ErrorType.OutsideReach;
					break;
				case MotionErrorType.OutOfJointLimits:
					rs = isInter ? ErrorType.InterOutOfRange : ErrorType.OutOfRange;
					break;
				case MotionErrorType.Singularity:
					rs = isInter ? ErrorType.InterSingularity : ErrorType.Singularity;
					break;
				case MotionErrorType.WristFlip:
					rs = isInter ? ErrorType.InterWristFlip : ErrorType.WristFlip;
					break;
				case MotionErrorType.LargeJointChange:
					rs = isInter ? ErrorType.InterLargeJointChange : ErrorType.LargeJointChange;
					break;
				case MotionErrorType.Collision:
					rs = isInter ? ErrorType.InterCollision : ErrorType.Collision;
					break;
				default:
					rs = isInter ? ErrorType.InterOther : ErrorType.Other;
					break;
			}

			return rs;
		}
	}
}
