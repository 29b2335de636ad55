/*
 * Runs a station simulation of one robot through its virtual controller. Start takes the
 * controller and task from SimulationGlobal, hashes the main RAPID module file, and reloads only
 * when the entry point, the hash or the loaded routine differs. Preparing removes station
 * controllers from the simulated objects and adds the robot's task parent, then forces Auto mode
 * and motors on before replacing the module. It then picks the virtual time mode, homes the
 * external axes and the robot, and starts the simulator. The static loaded hash is shared by every
 * instance, so later starts skip reloading an unchanged file.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
	public class VCSimulator : CAMSimulator
	{
		private DRAVEVIO.Robotics.Controllers.Controller _controller;
		private DRAVEVIO.Robotics.Controllers.RapidDomain.Task _task;
		private Mechanism _robot;
		private RsMechanicalUnit[] _exAxisList;
		/// <summary>
		/// Hash of the module file at its last successful load, set only in Load; NeedReloadRapid
		/// compares it with CurrentProgramHashCode.
		/// </summary>
		private static string _loadedProgramHashCode;
		public static string CurrentProgramHashCode { get; set; }

		public VCSimulator(Mechanism robot, RsMechanicalUnit[] exAxisList)
		{
			this._robot = robot;
			this._exAxisList = exAxisList;

			this.Reset();
		}

		/// <summary>
		/// Rereads controller and task from SimulationGlobal; Start refuses to run while either is
		/// null.
		/// </summary>
		public void Reset()
		{
			this._controller = SimulationGlobal.CONTROLLER;
			this._task = SimulationGlobal.TASK;
		}

		private string GetAbsolutePathOfMainRapidModule()
		{
			return System.IO.Path.Combine(SimulationGlobal.VCFileFolder, SimulationGlobal.VCModulename + ".mod");
		}

		/// <summary>
		/// Returns false only when the file is missing; it returns true even when execution was not
		/// stopped and no module was replaced.
		/// </summary>
		private bool LoadRapid(string filePath)
		{
			if (!System.IO.File.Exists(filePath))
			{
				return false;
			}

			// Load the module
			if (_controller.Rapid.IsMaster)
			{
				// The module is replaced only while RAPID execution is stopped; otherwise this
				// step is skipped silently.
				if (_controller.Rapid.ExecutionStatus == ExecutionStatus.Stopped)
				{
					this.UnLoad();
					this._task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
					// Wait a little moment so that the module is fully loaded
					System.Threading.Thread.Sleep(1000);
				}
			}
			else
			{
				// Mastership is held only inside this using block and released when it is
				// disposed.
				using (Mastership.Request(_controller.Rapid))
				{
					if (_controller.Rapid.ExecutionStatus == ExecutionStatus.Stopped)
					{
						this.UnLoad();
						this._task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
						// Wait a little moment so that the module is fully loaded
						System.Threading.Thread.Sleep(1000);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// PrepareVC must run first, because it puts the controller in Auto mode with motors on
		/// before Load touches RAPID.
		/// </summary>
		public bool LoadToVC()
		{
			//current working directory is RobotStudio dir
			if (!PrepareVC())
			{
				return false;
			}

			if (!Load())
			{
				return false;
			}

			return true;
		}

		private void UnLoad()
		{
			_task.DeleteProgram();
			//give vc some time to save/restore rapid modules if any
			System.Threading.Thread.Sleep(1000);
		}

		private bool PrepareVC()
		{
			Station station = Station.ActiveStation;

			// Every IRC5 controller in the station is taken out, so only the robot's task parent
			// added next is simulated.
			foreach (RsIrc5Controller controller in station.Irc5Controllers)
			{
				// using the following way to remove controller from simulation setup (RapidExecutor checks objects under SimulationSetup's controller folder)
				if (Simulator.ActiveConfiguration.SimulatedObjects.Contains(controller))
				{
					Simulator.ActiveConfiguration.SimulatedObjects.Remove(controller);
				}
			}

			// add our robot back
			Simulator.ActiveConfiguration.SimulatedObjects.Add(_robot.Task.Parent);

			// check virtual vontroller state
			if (this._controller.OperatingMode != ControllerOperatingMode.Auto)
			{
				// The mode is read again after the change request; a mode other than Auto or any
				// exception makes preparation fail.
				try
				{
					VirtualPanel VP = VirtualPanel.Attach(this._controller);
					VP.AcknowledgeModeChanges = true;
					VP.ChangeMode(ControllerOperatingMode.Auto, 5000);

					if (this._controller.OperatingMode != ControllerOperatingMode.Auto)
					{
						return false;
					}
				}
				catch	// something terrible wrong
				{
					return false;
				}
			}

			// SetControllerState acts only in Auto mode, which is why the mode switch comes first.
			if (!this.SetControllerState(ControllerState.MotorsOn))
			{
				return false;
			}

			return true;
		}

		private bool Load()
		{
			// When nothing needs reloading this returns true without touching the controller.
			if (NeedReloadRapid())
			{
				Station station = Station.ActiveStation;

				string modulePath = this.GetAbsolutePathOfMainRapidModule();

				if (this.LoadRapid(modulePath))
				{
					// The hash is recorded only after a successful load, so a later Start with the
					// same file skips reloading.
					VCSimulator._loadedProgramHashCode = VCSimulator.ComputeHash(modulePath);

					this.SetEnable(true);

					// NeedReloadRapid checks this entry point first, so it must match
					// SimulationGlobal.VCEntryPoint after loading.
					this._robot.Task.EntryPoint = SimulationGlobal.VCEntryPoint;
					this._robot.Task.Simulate = true;

					// Clears the old trace and pumps UI messages so the view repaints before
					// simulation.
					_robot.Task.Mechanism.ClearTrace();
					System.Threading.Thread.Sleep(100);
					GraphicControl.ActiveGraphicControl.Update();
					System.Windows.Forms.Application.DoEvents();
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		#region Simulator State Handler

		/// <summary>
		/// Chooses VirtualTimeLimited when AutoVTMode is set and the event table has entries, or
		/// when AutoVTMode is off or missing and FreeRun is false; every other case, including both
		/// options missing, gives FreeRun.
		/// </summary>
		private void HandleVirtualTimeMode()
		{
			bool enableVTOnlyForBPLogic = false;

			bool hasBPLogic = Simulator.ActiveConfiguration.EventTable.EventTableEntries.Count > 0;

			object autoVtModeSetting = Options.GetValue("RobotStudio", "VirtualTime.AutoVTMode");
			object freeRunSetting = Options.GetValue("RobotStudio", "VirtualTime.FreeRun");

			if (autoVtModeSetting != null && (bool)autoVtModeSetting)
			{
				// in this mode enable virtual time only when bp logic exist
				if (hasBPLogic)
				{
					enableVTOnlyForBPLogic = true;
				}
			}
			else if (freeRunSetting != null && (bool)freeRunSetting == false)
			{
				// in this mode enable virtual time always
				enableVTOnlyForBPLogic = true;
			}

			if (enableVTOnlyForBPLogic)
			{
				Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.VirtualTimeLimited;
			}
			else
			{
				Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.FreeRun;
			}
		}

		/// <summary>
		/// A change to Idle calls Stop, which fires OnStop and unsubscribes this handler; Paused is
		/// ignored.
		/// </summary>
		private void Simulator_StateChanged(object sender, EventArgs e)
		{
			if (Simulator.State == SimulationState.Running)
			{
				return;
			}

			if (Simulator.State == SimulationState.Idle)
			{
				Stop();
			}
		}

		#endregion

		#region Utility

		/// <summary>
		/// Returns true when the task already has the requested state or after setting it;
		/// mastership is requested only when it is not already held.
		/// </summary>
		private bool SetEnable(bool enabled)
		{
			bool result = false;

			if (this._task.Enabled != enabled)
			{
				if (_controller.Rapid.IsMaster)
				{
					this._task.Enabled = enabled;
					result = true;
				}
				else
				{
					using (Mastership.Request(_controller.Rapid))
					{
						this._task.Enabled = enabled;
						result = true;
					}
				}
			}
			else
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Requests the state and polls it up to 200 times, 100 ms apart, so it waits about 20
		/// seconds before giving up. Outside Auto mode it returns false without trying.
		/// </summary>
		private bool SetControllerState(ControllerState State)
		{
			if (this._controller.State == State)
			{
				return true;
			}

			bool result = false;

			if (this._controller.OperatingMode == ControllerOperatingMode.Auto)
			{
				this._controller.State = State;
				for (int i = 0; (this._controller.State != State && i < 200); i++)
				{
					System.Threading.Thread.Sleep(100);
				}

				if (this._controller.State == State)
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Reload is needed when the entry point differs, when the hashes differ, or when no module
		/// named VCModulename holds a routine named VCEntryPoint. Two null hashes count as equal.
		/// </summary>
		public bool NeedReloadRapid()
		{
			if (this._robot.Task.EntryPoint != SimulationGlobal.VCEntryPoint)
			{
				return true;
			}

			if (VCSimulator.CurrentProgramHashCode != VCSimulator._loadedProgramHashCode)
			{
				return true;
			}

			Module[] modules = this._task.GetModules();

			if (modules != null)
			{
				foreach (Module module in modules)
				{
					if (module.Name == SimulationGlobal.VCModulename)
					{
						Routine[] routines = module.GetRoutines();

						if (routines != null)
						{
							foreach (Routine routine in routines)
							{
								if (routine.Name == SimulationGlobal.VCEntryPoint)
								{
									return false;
								}
							}
						}
					}
				}
			}

			return true;
		}

		#endregion

		public override bool Start()
		{
			// The base start runs first, so its effects happen even when the controller check
			// below fails.
			base.Start();

			string errorMessage = string.Empty;
			if (this._controller == null || this._task == null)
			{
				errorMessage = "Fail to Start, make sure the controller is ready!";
			}

			if (errorMessage.Length > 0)
			{
				System.Windows.Forms.MessageBox.Show(errorMessage);
				this.Stop();
				return false;
			}

			// load vc, inludes rapid
			VCSimulator.CurrentProgramHashCode = System.IO.File.Exists(this.GetAbsolutePathOfMainRapidModule()) ? VCSimulator.ComputeHash(this.GetAbsolutePathOfMainRapidModule()) : null;

			// CurrentProgramHashCode is recomputed just above, so this check compares the current
			// file with the loaded one.
			if (this.NeedReloadRapid())
			{
				if (!this.LoadToVC())
				{
					System.Windows.Forms.MessageBox.Show("Failed to prepare for vc!");
					this.Stop();
					return false;
				}
			}

			Simulator.ProcessTimerEnabled = true;
			Simulator.ResetProcessTimer();

			// Removing before adding keeps repeated Start calls from subscribing the handler
			// twice.
			Simulator.StateChanged -= Simulator_StateChanged;
			Simulator.StateChanged += Simulator_StateChanged;

			System.Threading.Thread.Sleep(100);
			System.Windows.Forms.Application.DoEvents();

			// do vt mode changes
			this.HandleVirtualTimeMode();

			// always disable teach-solve planner recording
			Simulator.RecordingEnabled = false;

			// Null entries are skipped; each remaining unit's mechanism goes to its home position.
			foreach (Object exMech in this._exAxisList)
			{
				if (exMech != null)
				{
					RsMechanicalUnit extU = exMech as RsMechanicalUnit;
					extU.Mechanism.SetJointValues(extU.Mechanism.GetHomePosition(), true, true);
				}
			}

			// moving robot to calibration position to avoid unexpected collision
			this._robot.SetJointValues(this._robot.GetHomePosition(), true, true);
			System.Threading.Thread.Sleep(300);

			// The simulator starts only after every mechanism has been homed.
			Simulator.Start();

			return true;
		}

		public override void Pause()
		{
			base.Pause();

			// Pausing fires OnStop too, so listeners react as they do on a stop.
			if (this.OnStop != null)
			{
				this.OnStop();
			}

			if (Simulator.State == SimulationState.Running)
			{
				Simulator.Pause();
			}
		}

		public override void Resume()
		{
			base.Resume();

			if (Simulator.State == SimulationState.Paused)
			{
				Simulator.Resume();
			}
			else if (Simulator.State == SimulationState.Idle)
			{
				// From Idle, a full Start runs, including the reload check and homing.
				this.Start();
			}
		}

		/// <summary>
		/// Also reached from Simulator_StateChanged when the simulator is already Idle; then
		/// Simulator.Stop is skipped and only OnStop and the unsubscribe run.
		/// </summary>
		public override void Stop()
		{
			base.Stop();

			if (this.OnStop != null)
			{
				this.OnStop();
			}

			if (Simulator.State == SimulationState.Running || Simulator.State == SimulationState.Paused)
			{
				Simulator.Stop();
			}

			Simulator.StateChanged -= Simulator_StateChanged;
		}

		/// <summary>
		/// Hashes the file contents with the default HashAlgorithm and returns the bytes as
		/// dash-separated hex pairs, the form stored in both hash fields.
		/// </summary>
		public static string ComputeHash(string filePath)
		{
			using (System.Security.Cryptography.HashAlgorithm hash = System.Security.Cryptography.HashAlgorithm.Create())
			{
				// Throws if the file is missing; Start checks that the file exists first.
				using (System.IO.FileStream file = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
				{
					byte[] hashByte = hash.ComputeHash(file);
					return BitConverter.ToString(hashByte);
				}
			}
		}
	}
}
