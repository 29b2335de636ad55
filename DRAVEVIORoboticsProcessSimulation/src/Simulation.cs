/*
 * A front end that runs a simulation through one of two engines. A QuickSimulator is built at once
 * and is the default. A VCSimulator, taking the mechanism and external axes, is built on first
 * need, by Prepare or by switching IsQuickSimulatorOn off. Start, Pause, Stop and State go to
 * whichever engine is selected, while Data always comes from the QuickSimulator. The update and
 * stop callbacks are forwarded to whichever engines exist at the moment they are set.
 */
using System;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class Simulation
    {
        #region Construction function

        public const string kSimulationWindowStringId = "SimulationWindowStringId";
        
        CAMSimulator _simulator;
        Action<EditPoint, EditPoint> _onUpdate;
        Action _onStop;
        Mechanism _mech = null;
        RsMechanicalUnit[] _exAxisList = null;

        public QuickSimulator QuickSimulator { get; set; }
        public VCSimulator VCSimulator { get; set; }

        public bool NeedRecalculation { get; set; }

        public Simulation( Mechanism mech, RsMechanicalUnit[] exAxisList )
        {
            _mech = mech;
            _exAxisList = exAxisList;

            QuickSimulator = new QuickSimulator();
            QuickSimulator.OnUpdate = OnUpdate;
            QuickSimulator.OnStop = OnStop;

            // Setting up.
            // Default simulator is quickSimulator, but can be changed later.
            _simulator = QuickSimulator;
        }

        #endregion

        #region Property

        public SimOperationData Data
        { 
            get
            {
                return QuickSimulator.Data;
            }
        }

        bool _isQuickSimulatorOn = true;

        public SimulationState State
        {
            get
            {
                return _simulator.State;
            }
        }

        /// <summary>
        /// Setting forwards the callback to each engine already built.
        /// </summary>
        public Action<EditPoint,EditPoint> OnUpdate
        {
            get { return _onUpdate; }
            set 
            {
                _onUpdate = value;
                if (QuickSimulator != null) QuickSimulator.OnUpdate = _onUpdate;
                if (VCSimulator != null ) VCSimulator.OnUpdate = _onUpdate;
            }
        }

        public Action OnStop
        {
            get { return _onStop; }
            set 
            { 
                _onStop = value;
                if (QuickSimulator != null) QuickSimulator.OnStop = _onStop;
                if (VCSimulator != null) VCSimulator.OnStop = _onStop;
            }
        }

        /// <summary>
        /// Switching off builds the VCSimulator only if it is missing; switching back on keeps it
        /// for later reuse.
        /// </summary>
        public bool IsQuickSimulatorOn
        {
            get { return _isQuickSimulatorOn; }
            set 
            {
                _isQuickSimulatorOn = value;

               if (_isQuickSimulatorOn)
               {
                   _simulator = QuickSimulator;
               }
               else
               {
                   if (VCSimulator == null)
                   {
                       VCSimulator = new VCSimulator(_mech, _exAxisList);
                       VCSimulator.OnStop = OnStop;
                   }
                   _simulator = VCSimulator;
               }
            }
        }

        #endregion

        #region Operation

        /// <summary>
        /// Returns every shown point to the not-simulated state: IsReady is cleared and the error
        /// is recomputed with initErrorType, so a point with no motion error shows NotReady.
        /// </summary>
        public void Reset()
        {
            foreach (EditPoint p in Data.ShowPoints)
            {
                p.IsReady = false;
                p.mError = SimOperationData.initErrorType(p.Intype);
            }
        }

        /// <summary>
        /// Ensures a VCSimulator exists in a fresh state, building it if missing and resetting it
        /// otherwise, whichever engine is selected.
        /// </summary>
        public void Prepare()
        {
            if (VCSimulator == null)
            {
                VCSimulator = new VCSimulator(_mech, _exAxisList);
                VCSimulator.OnStop = OnStop;
            }
            else
            {
                VCSimulator.Reset();
            }
        }

        /// <summary>
        /// Docks ctrl at the bottom of the tool window area under tabId, after tagging ctrl with
        /// the same id.
        /// </summary>
        public void Show( string caption, UCProcessBar ctrl, string tabId )
        {
            ctrl.AddinID = tabId;
            ToolWindowManager.Add( kSimulationWindowStringId, caption, ctrl, DockStyle.Bottom, tabId);
        }

        public void Start()
        {
            System.GC.Collect();

            // A paused engine resumes where it stopped instead of starting over.
            if (_simulator.State == SimulationState.Paused)
            {
                _simulator.Resume();
                return;
            }

            _simulator.Start();

            return;
        }

        public void Pause()
        {
            _simulator.Pause();
        }

        public void Stop()
        {
            _simulator.Stop();
        }

        #endregion
    }
}
