/*
 * Builds the simulation copy of a station path. For each move instruction it reads the motion type
 * from the active task's instruction description. It copies the name and matrix of the circle
 * point into Target1 and of the end point into Target2, whenever those arguments resolve to
 * targets.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
	/// <summary>
	/// Path procedure in the simulation program.
	/// </summary>
	public class SimPathProcedure
	{
        public int MinValidNameIndex { get; set; }
		public String Name = String.Empty;
		public List<SimMoveInstruction> Instructions = new List<SimMoveInstruction>();

		public SimPathProcedure(String name)
		{
			Name = name;
            MinValidNameIndex = 1;
		}

		public SimPathProcedure(RsPathProcedure path)
			: this(path.Name)
		{
			// Descriptions are looked up by instruction name in the station's active task at the
			// time of the call.
			foreach (RsMoveInstruction curIns in path.Instructions)
			{
                RsTask activeTask = Station.ActiveStation.ActiveTask;
                RsMoveInstructionDescription insDesc =
                    activeTask.InstructionDescriptions[curIns.Name] as RsMoveInstructionDescription;
				SimMoveInstruction ins = new SimMoveInstruction(insDesc.MotionType);

				// Only a name and a pose are copied here; joint values and the other EditPoint
				// fields keep their defaults.
				if (SimulationGlobal.HasCircPoint(curIns))
				{
					RsTarget target = SimulationGlobal.CircPoint(curIns);
					ins.Target1 = new EditPoint();
					ins.Target1.Name = target.Name;
					ins.Target1.MatInWobj0 = target.Transform.Matrix;
				}
				if (SimulationGlobal.HasToPoint(curIns))
				{
					RsTarget target = SimulationGlobal.ToPoint(curIns);

					ins.Target2 = new EditPoint();
					ins.Target2.Name = target.Name;
					ins.Target2.MatInWobj0 = target.Transform.Matrix;

				}
				Instructions.Add(ins);
			}
		}
    }
}
