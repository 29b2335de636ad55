// Stand-in for the host program's SDK: the station simulation's state machine (nothing is executed).
using System;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public static class Simulator
    {
        private static readonly Stopwatch _processTimer = new Stopwatch();
        private static SimulationConfiguration _activeConfiguration = new SimulationConfiguration();
        private static bool _processTimerEnabled;

        public static event EventHandler StateChanged;

        public static SimulationState State { get; private set; }

        public static SimulationConfiguration ActiveConfiguration
        {
            get { return _activeConfiguration; }
        }

        public static bool RecordingEnabled { get; set; }

        // The process timer runs while the simulation runs and the timer is enabled.
        public static bool ProcessTimerEnabled
        {
            get { return _processTimerEnabled; }
            set
            {
                _processTimerEnabled = value;
                UpdateTimer();
            }
        }

        public static TimeSpan ProcessTime
        {
            get { return _processTimer.Elapsed; }
        }

        public static void ResetProcessTimer()
        {
            _processTimer.Reset();
            UpdateTimer();
        }

        public static void Start()
        {
            SetState(SimulationState.Running);
        }

        public static void Pause()
        {
            if (State == SimulationState.Running)
            {
                SetState(SimulationState.Paused);
            }
        }

        public static void Resume()
        {
            if (State == SimulationState.Paused)
            {
                SetState(SimulationState.Running);
            }
        }

        public static void Stop()
        {
            SetState(SimulationState.Idle);
        }

        private static void SetState(SimulationState state)
        {
            if (State == state)
            {
                return;
            }
            State = state;
            UpdateTimer();
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        private static void UpdateTimer()
        {
            if (_processTimerEnabled && State == SimulationState.Running)
            {
                _processTimer.Start();
            }
            else
            {
                _processTimer.Stop();
            }
        }
    }
}
