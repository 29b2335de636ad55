/*
 * Plays a list of robot instructions by stepping a track bar from its current position to the last
 * index, raising ValueChanged at each step so a listener can follow the path. Play starts a
 * one-shot WinForms timer whose Tick runs the whole playback loop on the UI thread. The loop pumps
 * messages with Application.DoEvents, so Pause and Stop clicks, which only set a cancellation flag
 * and State, take effect between steps. RobotPath sets the bar's range from the instruction count,
 * and Value lets callers move the bar without raising ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using System.Threading;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.PathEdit {
    public partial class UCPathPlayer : UserControl {

        /// <summary>
        /// Instructions being played; only their count is used here, to set the bar's range.
        /// </summary>
        private List<RobotInstructionNode> _robotPath;
        /// <summary>
        /// Set while the Value setter moves the bar, so changes made by callers do not come back to
        /// them as ValueChanged.
        /// </summary>
        private bool _forbidRecursive;
        /// <summary>
        /// Set by Pause, and by Stop during playback; Run checks it after each DoEvents call and
        /// leaves its loop.
        /// </summary>
        private bool _cancellationPending;
        /// <summary>
        /// Created on the first Play click and reused afterwards; Run stops it on its first tick,
        /// so it only defers Run to the message loop.
        /// </summary>
        private System.Windows.Forms.Timer _asyncTimer;

        public event Action ValueChanged;

        public Action<RobotTarget> JumpToTarget;

        public UCPathPlayer() {
            InitializeComponent();
            Init();
        }

        private void Init() {
            this.State = PathPlayerState.Idle;

            this.Minimum = 0;
            this.Maximum = 100;

            this._toolTip.SetToolTip(this._infoPictureBox, DRAVEVIO.Robotics.Process.App.Resources.PathEditorTips);
            this._toolTip.SetToolTip(this._playButton, DRAVEVIO.Robotics.Process.App.Resources.StartSimplePathSimulation);
            this._toolTip.SetToolTip(this._stopButton, DRAVEVIO.Robotics.Process.App.Resources.Stop);
        }

        public List<RobotInstructionNode> RobotPath {
            get {
                return this._robotPath;
            }
            set {
                this._robotPath = value;

                if(this._robotPath != null && this._robotPath.Count > 0) {
                    // One position per instruction: 5 instructions give positions 0 to 4, while
                    // null or empty gives the single position 0.
                    this.Maximum = this._robotPath.Count - 1;
                }
                else {
                    this.Maximum = 0;
                }

                // Keeps the position inside the new range; this writes the bar directly, so a move
                // here does raise ValueChanged.
                if(this._processBar.Value > this.Maximum) {
                    this._processBar.Value = this.Maximum;
                }
            }
        }

        public int Minimum {
            get {
                return this._processBar.Minimum;
            }
            set {
                this._processBar.Minimum = value;
            }
        }

        public int Maximum {
            get {
                return this._processBar.Maximum;
            }
            set {
                this._processBar.Maximum = value;
            }
        }

        public int Value {
            get {
                return this._processBar.Value;
            }
            set {
                this._forbidRecursive = true;
                this._processBar.Value = value;
                this._forbidRecursive = false;
            }
        }

        public PathPlayerState State {
            get;
            set;
        }

        private void _playButton_Click(object sender, EventArgs e) {
            // Paused resumes from the bar's current position, because Run starts its loop there.
            if(this.State == PathPlayerState.Idle || this.State == PathPlayerState.Paused || this.State == PathPlayerState.Stopped) {
                this._toolTip.SetToolTip(this._playButton, "Pause");
                this._playButton.Image = Resources.player_pause;

                if(this._asyncTimer == null) {
                    this._asyncTimer = new System.Windows.Forms.Timer();
                    this._asyncTimer.Interval = 10;
                    this._asyncTimer.Tick += Run;
                }
                // State becomes Running only when Run executes on the timer's tick.
                this._asyncTimer.Start();
            }
            else if(this.State == PathPlayerState.Running) {
                this._toolTip.SetToolTip(this._playButton, "Start simple path simulation");
                this._playButton.Image = Resources.player_start;

                this.Pause();
            }
        }

        private void _stopButton_Click(object sender, EventArgs e) {
            this.Stop();
        }

        private void _processBar_ValueChanged(object sender, EventArgs e) {
            if(!this._forbidRecursive && this.ValueChanged != null) {
                this.ValueChanged();
            }
        }

        /// <summary>
        /// Stopping the timer first makes it fire once per Play click.
        /// </summary>
        private void Run(object obj, EventArgs args) {
            (obj as System.Windows.Forms.Timer).Stop();

            this._cancellationPending = false;
            this.State = PathPlayerState.Running;

            // A path with 50 instructions takes about 5 s at 100 ms per step; paths with 1000 or
            // more positions play without a delay.
            int sleepTime = 0;
            if(this.Maximum < 1000) {
                sleepTime = 100;
            }

            for(int i = this._processBar.Value; i <= this.Maximum; ++i) {
                // Lets Pause and Stop clicks be handled while this loop holds the UI thread.
                Application.DoEvents();
                if(this._cancellationPending) {
                    break;
                }
                // Sets the track bar directly rather than through Value, so every playback step
                // raises ValueChanged; the first step may find the bar there already (at the start).
                if(this._processBar.Value == i) {
                    this._processBar_ValueChanged(this._processBar, EventArgs.Empty);
                }
                this._processBar.Value = i;
                GraphicControl.UpdateAll();
                if(sleepTime > 0) {
                    Thread.Sleep(sleepTime);
                }
            }

            // Reaching the end, or a Stop, rewinds to Minimum and returns to Idle; a Pause keeps
            // the position and the Paused state for the next Play.
            if(this._processBar.Value == this.Maximum || this.State == PathPlayerState.Stopped) {
                this._processBar.Value = this._processBar.Minimum;
                this.State = PathPlayerState.Idle;
                this._playButton.Image = Resources.player_start;
            }
        }

        private void Pause() {
            // Run leaves its loop at the next check, after the current step.
            this._cancellationPending = true;
            this.State = PathPlayerState.Paused;
        }

        public void Stop() {
            if(this.State == PathPlayerState.Running) {
                // Run does the rewind itself once it sees the flag and the Stopped state.
                this._cancellationPending = true;
            }
            else {
                this._processBar.Value = this._processBar.Minimum;
                this._playButton.Image = Resources.player_start;
            }
            this.State = PathPlayerState.Stopped;
        }
    }
}
