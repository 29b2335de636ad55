using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A small modal window with a progress bar (0 to 100 percent), shown while a long job runs.
    /// SetBar may be called from any thread, also before the window is shown.
    /// </summary>
    public class FrmProgressBar : Form
    {
        private readonly int _ownerThreadId;
        private ProgressBar _progressBar;
        private Label _labelPercent;
        // The last percentage asked for; the window shows it once its handle exists.
        private volatile int _percent;

        public FrmProgressBar(string title)
        {
            _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
            InitializeComponent();
            this.Text = title;
        }

        /// <summary>
        /// Sets the bar to the given percentage; values outside 0..100 are clamped.
        /// </summary>
        public void SetBar(int percent)
        {
            _percent = System.Math.Max(0, System.Math.Min(100, percent));
            if (Thread.CurrentThread.ManagedThreadId == _ownerThreadId)
            {
                ApplyPercent();
                return;
            }
            // From another thread (e.g. a worker without a synchronization context) the bar is
            // only touched on the window's own thread; before the handle exists, OnLoad shows it.
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                try
                {
                    this.BeginInvoke(new MethodInvoker(ApplyPercent));
                }
                catch (InvalidOperationException)
                {
                    // The handle went away meanwhile; the value is kept for the next showing.
                }
            }
        }

        private void ApplyPercent()
        {
            if (this.IsDisposed)
                return;
            int percent = _percent;
            _progressBar.Value = percent;
            _labelPercent.Text = percent + " %";
            // ShowDialog runs a message loop, but a long job on this thread would block painting.
            _progressBar.Update();
            _labelPercent.Update();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ApplyPercent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Close on a modal window only hides it; the next showing starts from zero.
            if (!this.Visible)
            {
                _percent = 0;
                ApplyPercent();
            }
        }

        private void InitializeComponent()
        {
            this._progressBar = new ProgressBar();
            this._labelPercent = new Label();
            this.SuspendLayout();
            //
            // _progressBar
            //
            this._progressBar.Location = new Point(12, 12);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new Size(300, 23);
            this._progressBar.Minimum = 0;
            this._progressBar.Maximum = 100;
            this._progressBar.Style = ProgressBarStyle.Continuous;
            this._progressBar.TabIndex = 0;
            //
            // _labelPercent
            //
            this._labelPercent.Location = new Point(318, 12);
            this._labelPercent.Name = "_labelPercent";
            this._labelPercent.Size = new Size(44, 23);
            this._labelPercent.TextAlign = ContentAlignment.MiddleRight;
            this._labelPercent.Text = "0 %";
            this._labelPercent.TabIndex = 1;
            //
            // FrmProgressBar
            //
            this.ClientSize = new Size(374, 47);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._labelPercent);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FrmProgressBar";
            this.ResumeLayout(false);
        }
    }
}
