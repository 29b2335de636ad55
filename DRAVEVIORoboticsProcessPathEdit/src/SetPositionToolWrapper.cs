/*
 * Wraps the host's Set Position tool window, which it finds among UIEnvironment.Windows by a
 * HelpId equal to the command button id. Show runs that command, refetches the window, makes it
 * visible and subscribes once to VisibleChanged. The first visibility change calls OnClose and
 * unsubscribes, so Show must run again for a later notification. Position, Orientation and
 * ReferenceCoordSys read child controls found by full type name and need _window set first by
 * OnRibbonActivate or Show. Caption, Visible and Dock do nothing while no window is found.
 */
namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System;
    using System.Windows.Forms;

    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

    public class SetPositionToolWrapper
    {
        /// <summary>
        /// Serves as the command id that Show executes and as the HelpId used to recognise the tool
        /// window.
        /// </summary>
        public const string kCommandBarButtonIdSetPosition = "ToolSetPosition";

        // Called when Apply button is clicked.
        public Action OnApply { get; set; }

        // Called when the Set Position window is closed (mainly triggered by the window close button)
        public Action OnClose { get; set; }

        // Set Position ToolWindow
        private ToolWindow _window;

        public SetPositionToolWrapper()
        {
        }

        public String Caption
        {
            get
            {
                if (_window == null)
                {
                    return null;
                }

                return _window.Caption;
            }

            set
            {
                if (_window != null)
                {
                    _window.Caption = value;
                }
            }
        }

        public Vector3 Position
        {
            get
            {
                // The window must contain a control of this type. FindControl's result is cast
                // with as, so a missing control becomes null and reading Value throws.
                PositionControl ctrl = PathEdit.FindControl(_window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl") as PositionControl;
                return ctrl.Value;
            }
        }

        public Vector3 Orientation
        {
            get
            {
                OrientationControl ctrl = PathEdit.FindControl(_window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.OrientationControl") as OrientationControl;
                return ctrl.Value;
            }
        }

        public RefCoordSys ReferenceCoordSys
        {
            get
            {
                ReferenceComboBox ctrl = PathEdit.FindControl(_window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox") as ReferenceComboBox;
                return ctrl.RefCoordSys;
            }
        }

        // Should be called from PathEdit's OnRibbonActivate
        public void OnRibbonActivate()
        {
            // Caches the window if it is already open; otherwise _window stays null until Show
            // runs.
            _window = FindSetPositionWindow();
        }

        // Should be called from PathEdit's OnRibbonDeActivate
        public void OnRibbonDeActivate()
        {
            // hide it
            if (_window != null)
            {
                _window.Visible = false;
            }
        }

        public void Show()
        {
            // Executing the command opens the tool, so FindSetPositionWindow can find the window
            // right afterward.
            CommandBarButton btn = CommandBarButton.FromID(kCommandBarButtonIdSetPosition);
            btn.Execute();
            _window = FindSetPositionWindow();
            if (_window.Visible == false)
            {
                _window.Visible = true;
            }

            // when user close the setposition window manually, we need to know the event
            _window.VisibleChanged -= new EventHandler(_window_VisibleChanged);
            _window.VisibleChanged += new EventHandler(_window_VisibleChanged);
        }

        /// <summary>
        /// Runs on any visibility change, including hiding from OnRibbonDeActivate or the Visible
        /// setter. OnClose is raised once and the handler then detaches itself.
        /// </summary>
        private void _window_VisibleChanged(object sender, EventArgs e)
        {
            ToolWindow win = sender as ToolWindow;
            Logger.AddMessage("Set Position Visible: " + win.Visible);

            if (OnClose != null)
            {
                OnClose();
            }

            win.VisibleChanged -= new EventHandler(_window_VisibleChanged);
        }

        // Call this function to check whether the 'Set Position' window is visible
        public bool Visible
        {
            get
            {
                if (_window == null)
                {
                    return false;
                }

                return _window.Visible;
            }
            set
            {
                if (_window != null)
                {
                    _window.Visible = value;
                }
            }
        }

        public void Dock(DockStyle style, ToolWindow referenceWindow)
        {
            if (_window != null)
            {
                _window.Dock(style, referenceWindow);
            }
        }

        /// <summary>
        /// Returns the first matching ToolWindow, or null when none is open.
        /// </summary>
        public ToolWindow FindSetPositionWindow()
        {
            ToolWindow window = null;
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w is ToolWindow && w.HelpId == kCommandBarButtonIdSetPosition)
                {
                    window = w as ToolWindow;
                    break;
                }
            }

            return window;
        }
    }
}
