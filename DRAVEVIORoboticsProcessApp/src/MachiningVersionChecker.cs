/*
 * Checks in the background whether a newer add-in version is published and, when asked, sends
 * extra statistic requests whose answers are ignored. Start resets the public result properties
 * and runs a BackgroundWorker whose DoWork fetches the version page, sets Result and reports
 * progress once. The ProgressChanged handler then parses the page, sets Version and HasNewVersion
 * and invokes OnResult. After reporting, DoWork goes on with the statistic requests and checks for
 * cancellation between them. Calling Start while a check is running only asks that check to
 * cancel. Stop cancels the worker and also calls RAHttpGet.CancelAll.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using DRAVEVIO.Robotics.Process.Properties;
using System.Threading;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.Process.App
{
    public class MachiningVersionChecker
    {
        public const string kDownloadUrl = "http://www.vendor.example/products/robotstudio/downloads";
        /// <summary>
        /// Invoked from the ProgressChanged handler once per run, after Result, Version and
        /// HasNewVersion are set. If DoWork throws before ReportProgress, the BackgroundWorker ends
        /// the run and this is not invoked.
        /// </summary>
        public Action<MachiningVersionChecker> OnResult { get; set; }
        private BackgroundWorker _bgWorker;
        private RAApp _app;
        /// <summary>
        /// Written by DoWork on the worker thread and read by the ProgressChanged handler; the
        /// write comes before ReportProgress.
        /// </summary>
        private string _html;
        public VersionCheckResult Result { get; set; }
        public bool HasNewVersion { get; set; }
        public string Version { get; set; }
        public const string kInternalTestFile = "InternalTest.txt";
        /// <summary>
        /// Set by Start; it switches the version page to kAllUserUrl and enables the follow-up
        /// statistic requests in DoWork.
        /// </summary>
        private bool _statisticFlag = false;

        private const string kNormalUrl = "http://www.vendor.example/products/robotstudio/downloads";
        private const string kAllUserUrl = "http://is.gd/mppall";
        private const string kInternalUseUrl = "http://is.gd/mppint";
        private const string kSubscriptionUrl = "http://is.gd/mppsub";
        private const string kCAMConverterUrl = "http://is.gd/mppcam";
        private const string kChineseUrl = "http://is.gd/mppchi";
        private const int kTimeout = 20000;

        public MachiningVersionChecker(RAApp app)
        {
            _app = app;
        }

        /// <summary>
        /// True when kInternalTestFile sits in the directory of the executing assembly; Start then
        /// turns statistics off.
        /// </summary>
        public bool IsInternalTest()
        {
            var appPath = Assembly.GetExecutingAssembly().Location;
            var appDir = Path.GetDirectoryName(appPath);
            var file = Path.Combine(appDir, kInternalTestFile);
            return File.Exists(file);
        }

        /// <summary>
        /// A file of this name beside the add-in assembly holds a base address (for example
        /// http://127.0.0.1:8080/) that takes the place of the scheme, host and port of every
        /// address the checker asks; without it the addresses above are asked as they are.
        /// </summary>
        public const string kBaseUrlFile = "VersionCheckBaseUrl.txt";

        private static string Address(string url)
        {
            var file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), kBaseUrlFile);
            if (!File.Exists(file)) return url;
            // The file is read and trimmed on every call, so edits take effect on the next
            // request. A text that is not an absolute URI makes the Uri constructor throw, and
            // inside DoWork that ends the run before progress is reported.
            return new Uri(new Uri(File.ReadAllText(file).Trim()), new Uri(url).PathAndQuery).ToString();
        }

        /// <summary>
        /// Statistic runs ask kAllUserUrl instead of the normal download page.
        /// </summary>
        private string GetVersionCheckUrl()
        {
            string url = null;
            if (_statisticFlag) url = kAllUserUrl;
            else url = kNormalUrl;
            return url;
        }

        private string GetLicenseStatisticUrl()
        {
            string url = null;
            // HasInternalLicense also needs a valid machining license, so without one the address
            // falls to kSubscriptionUrl.
            if (LicenseChecker.HasInternalLicense()) url = kInternalUseUrl;
            else url = kSubscriptionUrl;
            return url;
        }

        private void _bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bg = sender as BackgroundWorker;
            bool isTimeout;
            // Timeout is checked before cancellation and null, so a timed-out run reports Timeout
            // even if a cancel was also asked.
            _html = RAHttpGet.Get(Address(GetVersionCheckUrl()), kTimeout, out isTimeout);
            if (isTimeout) Result = VersionCheckResult.Timeout;
            else if (bg.CancellationPending) Result = VersionCheckResult.Cancelled;
            // A failed request (no answer, an error status) gives null: no check has finished.
            else if (_html == null) Result = VersionCheckResult.None;
            else Result = VersionCheckResult.Succeed;
            // Raises ProgressChanged once. It is posted to the synchronization context captured
            // when the worker started, which is where parsing and OnResult run. The statistic
            // requests below go on without waiting for it.
            bg.ReportProgress(10);

            if (_statisticFlag)
            {
                if (bg.CancellationPending) return;
                // Trial users send no license statistic request; the answers to every request in
                // this block are discarded.
                if (!LicenseChecker.IsTrial()) RAHttpGet.Get(Address(GetLicenseStatisticUrl()), kTimeout, out isTimeout);
                if (bg.CancellationPending) return;
                if (_app.Name == "CAMConverter")
                {
                    RAHttpGet.Get(Address(kCAMConverterUrl), kTimeout, out isTimeout);
                }
                if (bg.CancellationPending) return;
                // Resources.Delete is a localized string; the extra request is sent only when it
                // equals this literal.
                if (Resources.Delete == "删除")
                {
                    RAHttpGet.Get(Address(kChineseUrl), kTimeout, out isTimeout);
                }
            }
        }
       
        private void _bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Timeout, Cancelled and None leave Version and HasNewVersion at the values Start
                // set.
                if (Result == VersionCheckResult.Succeed)
                {
                    // An empty page leaves no version to parse.
                    if (string.IsNullOrEmpty(_html))
                    {
                        RALogger.Debug("html returns null");
                    }
                    else
                    {
                        // ParseVersion returns null when the page lacks the download marker.
                        // NewVersionReady then compares against CURRENT_VERSION_NUMBER, through
                        // the empty-input branch of RAHelper.ParseVersion.
                        Version = RAApp.ParseVersion(_html);
                        if (_app.NewVersionReady(Version))
                        {
                            HasNewVersion = true;
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                // Parsing or comparison errors are only logged; OnResult is still raised below.
                RALogger.Debug(ex.ToString());
            }
            RALogger.Debug("Version checking result: {0}, version: {1}", Result, Version);
            if (OnResult != null) OnResult(this);
        }

        private void _bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        public bool IsBusy()
        {
            // False before the first Start.
            return _bgWorker != null && _bgWorker.IsBusy;
        }

        public void Start(bool statistic)
        {
            // The internal-test file overrides the caller's request. The flag is updated even when
            // a run is busy, and that running DoWork reads it after its first request.
            if (IsInternalTest()) _statisticFlag = false;
            else _statisticFlag = statistic;
            if (IsBusy())
            {
                // A running check is only asked to cancel and no new run starts, so a fresh check
                // needs another Start after this one ends.
                _bgWorker.CancelAsync();
            }
            else
            {
                RALogger.Debug("Version Checking start");
                // Reset before each run so that readers never see the previous run's values.
                _html = string.Empty;
                Result = VersionCheckResult.None;
                HasNewVersion = false;
                Version = string.Empty;
                // A new worker for every run, with the handlers attached before RunWorkerAsync.
                _bgWorker = new BackgroundWorker();
                _bgWorker.WorkerSupportsCancellation = true;
                _bgWorker.WorkerReportsProgress = true;
                _bgWorker.DoWork += new DoWorkEventHandler(_bgWorker_DoWork);
                _bgWorker.ProgressChanged += new ProgressChangedEventHandler(_bgWorker_ProgressChanged);
                _bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgWorker_RunWorkerCompleted);
                _bgWorker.RunWorkerAsync();
            }
        }

        public void Stop()
        {
            RALogger.Debug("Version Checking stop");
            // CancelAsync only sets CancellationPending, which DoWork checks between requests.
            // RAHttpGet.CancelAll is called as well, since a request already under way does not
            // look at that flag.
            if (_bgWorker != null) _bgWorker.CancelAsync();
            RAHttpGet.CancelAll();
        }
    }
}
