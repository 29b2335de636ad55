using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Base of the quick and the virtual controller simulators: the run state and the callbacks
    /// Simulation hands on. OnUpdate gets the edit point the last step started from and the one it
    /// reached; OnStop is raised when a run ends.
    /// </summary>
    public class CAMSimulator
    {
        public Action<EditPoint, EditPoint> OnUpdate;
        public Action OnStop;

        public SimulationState State { get; protected set; }

        public virtual bool Start()
        {
            State = SimulationState.Running;
            return true;
        }

        public virtual void Pause()
        {
            State = SimulationState.Paused;
        }

        public virtual void Resume()
        {
            State = SimulationState.Running;
        }

        public virtual void Stop()
        {
            State = SimulationState.Idle;
        }
    }
}
