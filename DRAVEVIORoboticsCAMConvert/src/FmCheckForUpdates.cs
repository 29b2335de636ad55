/*
 * Dialog for the application's version check. The constructor shows the caller's last result.
 * Check now temporarily replaces the checker's OnResult listener with this form's, starts a check,
 * and on the result puts the old listener back and shows the new message. Closing the form while a
 * check is running also puts the old listener back, so the shared checker never keeps calling a
 * closed form. Checked exposes the don't-notify box for reading and setting from outside.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using App = DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Shows the result of the version check (or, when no check has finished, lets the user run one),
    /// offers the download page when a newer version exists, and holds the "don't notify" choice (Checked).
    /// </summary>
    public class FmCheckForUpdates : Form
    {
        private RAApp _app;
        private Label _message;
        private CheckBox _check;
        private Button _download;
        private Button _checkNow;
        /// <summary>
        /// The listener the checker had before Check now was clicked; it only matters while this
        /// form's OnResult is installed.
        /// </summary>
        private Action<MachiningVersionChecker> _previousOnResult;

        public FmCheckForUpdates(RAApp app, string message)
        {
            _app = app;
            Text = Resources.CheckForUpdates;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 160);

            Label current = new Label { Location = new Point(12, 12), Size = new Size(396, 20), Text = app.DisplayName + " " + app.Version };
            _message = new Label { Name = "lblMessage", Location = new Point(12, 38), Size = new Size(396, 44) };
            _check = new CheckBox { Name = "chkDontPrompt", Location = new Point(12, 88), Size = new Size(396, 22), Text = "Don't notify me when a new version is available" };
            _checkNow = new Button { Name = "btnCheckNow", Text = Resources.CheckForUpdates, Location = new Point(12, 124), Size = new Size(130, 24) };
            _download = new Button { Name = "btnDownload", Text = "Download", Location = new Point(252, 124) };
            Button close = new Button { Name = "btnClose", Text = App.Resources.Close, DialogResult = DialogResult.Cancel, Location = new Point(333, 124) };
            _checkNow.Click += CheckNow_Click;
            _download.Click += Download_Click;
            Controls.AddRange(new Control[] { current, _message, _check, _checkNow, _download, close });
            CancelButton = close;
            // Must come after the buttons exist, since ShowResult sets their Enabled state.
            ShowResult(message);
        }

        public bool Checked
        {
            get { return _check.Checked; }
            set { _check.Checked = value; }
        }

        /// <summary>A null message means no check has finished: the user may start one.</summary>
        private void ShowResult(string message)
        {
            _message.Text = message ?? "The latest version could not be determined. Click \"" + Resources.CheckForUpdates + "\" to try again.";
            // Enabled only when no check is running, whoever started it.
            _checkNow.Enabled = !_app.VersionChecker.IsBusy();
            // Download needs a finished check that found a newer version; a null message leaves it
            // disabled even if HasNewVersion still holds from an earlier check.
            _download.Enabled = message != null && _app.VersionChecker.HasNewVersion;
        }

        private void CheckNow_Click(object sender, EventArgs e)
        {
            MachiningVersionChecker checker = _app.VersionChecker;
            // A check that is already running, from here or elsewhere, is left to finish and its
            // listener is not touched.
            if (checker.IsBusy())
            {
                return;
            }
            // Saved before the swap so that OnResult and OnFormClosed can hand the listener back;
            // these two lines must stay in this order.
            _previousOnResult = checker.OnResult;
            checker.OnResult = OnResult;
            _checkNow.Enabled = false;
            _download.Enabled = false;
            _message.Text = "Checking for updates...";
            checker.Start(false);
        }

        private void OnResult(MachiningVersionChecker checker)
        {
            // Restored first, even when the form is already disposed, so the previous listener
            // receives later results.
            checker.OnResult = _previousOnResult;
            if (IsDisposed)
            {
                return;
            }
            // Any result other than Succeed leaves the message null, which ShowResult turns into
            // the try-again text with Download disabled.
            string message = null;
            if (checker.Result == VersionCheckResult.Succeed)
            {
                message = checker.HasNewVersion
                    ? string.Format(Resources.NewVersionIsReadyDoYouWantToUpdate, checker.Version)
                    : Resources.TheCurrentVersionIsTheLatest;
            }
            ShowResult(message);
            // The checker is still busy while it hands its result over; this check has ended.
            _checkNow.Enabled = true;
        }

        private void Download_Click(object sender, EventArgs e)
        {
            RAApp.OpenURL(MachiningVersionChecker.kDownloadUrl);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // A check still running when the dialog closes hands its result back to the previous listener.
            if (_app.VersionChecker.OnResult == (Action<MachiningVersionChecker>)OnResult)
            {
                _app.VersionChecker.OnResult = _previousOnResult;
            }
            base.OnFormClosed(e);
        }
    }
}
