using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public partial class UCControllerTask : UserControl
    {
        #region Delegates
        // Delegate for controller changed event
        public delegate void RsControllerSelectedChanged(Object obj, EventArgs eArgs);
        // Delegate for task changed event
        public delegate void RsTaskSelectedChanged(Object obj, EventArgs eArgs);

        // Event trigger for RsControllerSelectedIndexChanged
        public event RsControllerSelectedChanged RsControllerSelectedIndexChanged;
        // Event trigger for RsTaskSelectedIndexChanged
        public event RsTaskSelectedChanged RsTaskSelectedIndexChanged;
        #endregion

        private ToolTip _toolTip;

        #region Constructor
        public UCControllerTask()
        {
            InitializeComponent();
            BuildControls();
        }
        #endregion

        /// <summary>
        /// Retrieve the current station
        /// </summary>
        public Station CurrentStation
        {
            get
            {
                Station station = Project.ActiveProject as Station;
                return station;
            }
        }

        /// <summary>
        /// Retrieve the Selected RobotStudio Controller
        /// </summary>
        public RsIrc5Controller SelectedRsController
        {
            get
            {
                RsIrc5Controller controller = null;
                Station station = CurrentStation;

                if (station != null && _cbController.SelectedIndex >= 0)
                {
                    controller = CurrentStation.Irc5Controllers[_cbController.SelectedIndex];
                }
                return controller;
            }
        }

        /// <summary>
        /// Retrieve the Selecte RobotStudio Task
        /// </summary>
        public RsTask SelectedRsTask
        {        
            get
            {
                RsTask task = null;
                if ((_cbTask.SelectedItem != null))
                {
                    task = _cbTask.SelectedItem as RsTask;
                }
                return task;
            }
        }
        #region UI Handling
        /// <summary>
        /// Build the UI
        /// </summary>
        private void BuildControls()
        {


            _toolTip = new ToolTip();
            _toolTip.SetToolTip(this._btnRefresh, "Refresh");
        }

        /// <summary>
        /// Update the virtual controller
        /// </summary>
        private void UpdateContolller()
        {
            _cbController.Items.Clear();
            Station station = CurrentStation;
            if (station != null)
            {
                foreach (RsIrc5Controller irc5Controller in station.Irc5Controllers)
                {
                    _cbController.Items.Add(irc5Controller);
                }
                if (_cbController.Items.Count > 0)
                {
                    _cbController.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Update the RsTask
        /// </summary>
        private void UpdateRsTask()
        {
            _cbTask.Items.Clear();
            if (_cbController.SelectedIndex >= 0)
            {
                RsIrc5Controller controller = (_cbController.SelectedItem as RsIrc5Controller);
                foreach (RsTask task in controller.Tasks)
                {
                    _cbTask.Items.Add(task);
                }
                if (_cbTask.Items.Count > 0)
                {
                    _cbTask.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Refresh the UI
        /// </summary>
        public void RefreshUI()
        {
            UpdateContolller();
        }
#endregion
        #region Event Handlers

        // Event of refresh button click
        private void _btnRefresh_Click(object sender, EventArgs e)
        {
            UpdateContolller();
        }

        // Event of selected index changed oun controller comboBox
        private void _cbController_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateRsTask();
            // Event arg
            EventArgs eventArgs = new EventArgs();
            if (RsControllerSelectedIndexChanged != null)
            {
                RsControllerSelectedIndexChanged(null, eventArgs);
            }
        }

        // Event of selected index changed on task comboBox
        private void _cbTask_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Event arg
            EventArgs eventArgs = new EventArgs();
            if (RsTaskSelectedIndexChanged != null)
            {
                RsTaskSelectedIndexChanged(null, eventArgs);
            }
        }
        #endregion
    }
}
