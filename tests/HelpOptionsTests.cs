using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Selection;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;
using CamResources = DRAVEVIO.Robotics.CAMConvert.Resources;

namespace CAMConverter.Tests
{
    /// The help group's buttons (options, help contents, check for updates, about) and the host
    /// commands the add-in runs (work envelope, CAD import), clicked on the ribbon behind the licence.
    [Collection("station")]
    public class HelpOptionsTests
    {
        [Fact]
        public void OptionsKeepTheChangeOnOkAndTheOldValuesOnCancel()
        {
            using (new AddInSession())
            {
                CCOptions live = UICAMConverterSettings.Instance.Options;
                bool merge = live.MergeOperationEnabled;
                int minPoints = live.MinPoints, position = live.PositionMethod;
                try
                {
                    ClickWithDialog(MainClass.POP_OPTIONS_ID, () => EditOptions(true, "4321", 1 - position, "btnOK"));
                    Assert.True(live.MergeOperationEnabled);
                    Assert.Equal(4321, live.MinPoints);
                    Assert.Equal(1 - position, live.PositionMethod);

                    ClickWithDialog(MainClass.POP_OPTIONS_ID, () => EditOptions(false, "5555", position, "btnCancel"));
                    Assert.True(live.MergeOperationEnabled);
                    Assert.Equal(4321, live.MinPoints);
                    Assert.Equal(1 - position, live.PositionMethod);
                }
                finally
                {
                    live.MergeOperationEnabled = merge;
                    live.MinPoints = minPoints;
                    live.PositionMethod = position;
                }
            }
        }

        [Fact]
        public void HelpContentsOpensTheHelpFileBesideTheAddInElseSaysThereIsNoneAndAboutShowsNameAndVersion()
        {
            using (new AddInSession())
            {
                // The help folder "CAM Converter" sits one level above the folder the add-in was
                // loaded from (its CodeBase; Location is the test runner's shadow copy).
                string dir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(MainClass).Assembly.CodeBase).LocalPath), "..", "CAM Converter");
                string file = Path.Combine(dir, CamResources.CPP_HELP_CHM_FILE);
                Assert.False(File.Exists(file));
                ClickAndCloseMessageBox(MainClass.BTN_GENERALHELP_CONTENTS_ID);
                Assert.Equal(CamResources.NoHelpFileFound, _messageBoxText);

                bool madeDir = !Directory.Exists(dir);
                Directory.CreateDirectory(dir);
                File.WriteAllText(file, "");
                try
                {
                    // The file is handed to the system to open; with no viewer on this machine
                    // the launch fails there, after the file was found.
                    Exception launch = Record.Exception(() => ClickAndCloseMessageBox(MainClass.BTN_GENERALHELP_CONTENTS_ID));
                    Assert.Null(_messageBoxText);
                    Assert.True(launch == null || launch is Win32Exception, launch?.ToString());
                }
                finally
                {
                    File.Delete(file);
                    if (madeDir) Directory.Delete(dir);
                }

                string about = null;
                ClickWithDialog(MainClass.BTN_GENERALHELP_ABOUT_ID, () =>
                {
                    FrmAbout form = Application.OpenForms.OfType<FrmAbout>().FirstOrDefault();
                    if (form == null) return false;
                    about = Find<Label>(form, "lblInfo").Text;
                    Find<Button>(form, "btnOK").PerformClick();
                    return true;
                });
                Assert.Contains("Machining PowerPac - CAM Converter", about);
                Assert.Contains("Version 6.03.01", about);
            }
        }

        [Fact]
        public void CheckForUpdatesAsksTheListenerAndShowsTheNewerVersionButNoVersionWhenTheCheckFails()
        {
            string setting = Path.Combine(Path.GetDirectoryName(typeof(MachiningVersionChecker).Assembly.Location), MachiningVersionChecker.kBaseUrlFile);
            byte[] preLoad = File.Exists(PreLoadData.FilePath) ? File.ReadAllBytes(PreLoadData.FilePath) : null;
            using (new AddInSession())
            using (PageListener listener = new PageListener())
            {
                File.WriteAllText(setting, listener.BaseUrl);
                try
                {
                    listener.Status = "500 Internal Server Error";
                    string[] failed = RunCheckForUpdates(false);
                    Assert.Equal(failed[0], failed[1]);
                    Assert.True(_checkNowEnabled);

                    listener.Status = "200 OK";
                    listener.Body = "<html><body><h2>Download Machining PowerPac 6.10.0</h2></body></html>";
                    string[] found = RunCheckForUpdates(true);
                    Assert.Equal(failed[0], found[0]);
                    Assert.Equal(string.Format(CamResources.NewVersionIsReadyDoYouWantToUpdate, "6.10.0"), found[1]);
                    Assert.Equal(new[] { "GET /products/robotstudio/downloads HTTP/1.1" }, listener.Requests.Distinct().ToArray());
                    Assert.Equal(2, listener.Requests.Length);
                    Assert.False(PreLoadData.Load().PromptWhenNewVersionFound);
                }
                finally
                {
                    File.Delete(setting);
                    if (preLoad != null) File.WriteAllBytes(PreLoadData.FilePath, preLoad);
                    else File.Delete(PreLoadData.FilePath);
                }
            }
        }

        [Fact]
        public void WorkEnvelopeAndCadImportRunTheHostsCommands()
        {
            using (AddInSession session = new AddInSession())
            {
                SelectedObjects.Clear();
                AddInSession.Click(MainClass.POP_SHOWWORKENVELOPE_ID);
                Assert.Same(session.Station.ActiveTask.Mechanism, SelectedObjects.SingleSelectedObject);
                Assert.Equal("Host command: WorkEnvelope", Logger.Messages.Last().Text);

                GraphicControl view = (GraphicControl)session.Host.GraphicsWindow.Control;
                view.Picker.FreehandMode = FreehandMode.NoFreehand;
                int logged = Logger.Messages.Count;
                AddInSession.Click(MainClass.BTN_CADMODEL_ID);
                Assert.Contains(Logger.Messages.Skip(logged), m => m.Text == "Host command: FileImportGeometry");
                Assert.Equal(FreehandMode.DrawCurve, view.Picker.FreehandMode);
                Assert.True(view.PickingEnabled);
            }
        }

        // Whether the dialog's "Check for Updates" button could be clicked again after the last check.
        static bool _checkNowEnabled;

        // Opens the update dialog, ticks "don't prompt" if asked, runs the check against the
        // address setting and closes the dialog; gives the message before and after the check.
        static string[] RunCheckForUpdates(bool dontPrompt)
        {
            string before = null, waiting = null, after = null;
            int ticks = 0;
            ClickWithDialog(MainClass.BTN_GENERALHELP_CHECK_UPDATE, () =>
            {
                FmCheckForUpdates form = Application.OpenForms.OfType<FmCheckForUpdates>().FirstOrDefault();
                if (form == null) return false;
                Label message = Find<Label>(form, "lblMessage");
                if (before == null)
                {
                    before = message.Text;
                    Find<CheckBox>(form, "chkDontPrompt").Checked = dontPrompt;
                    Find<Button>(form, "btnCheckNow").PerformClick();
                    waiting = message.Text;
                    return false;
                }
                if (message.Text == waiting && ++ticks < 200) return false;
                after = message.Text;
                _checkNowEnabled = Find<Button>(form, "btnCheckNow").Enabled;
                Find<Button>(form, "btnClose").PerformClick();
                return true;
            });
            return new[] { before, after };
        }

        static bool EditOptions(bool merge, string minPoints, int position, string button)
        {
            FrmOptions form = Application.OpenForms.OfType<FrmOptions>().FirstOrDefault();
            if (form == null) return false;
            Control[] pages = Find<TreeView>(form, "pageTree").Nodes.Cast<TreeNode>().Select(n => (Control)n.Tag).ToArray();
            Find<CheckBox>(pages[0], "_mergeCheck").Checked = merge;
            Find<TextBox>(pages[0], "_minTargetCountText").Text = minPoints;
            Find<ComboBox>(pages[1], "_positionMethodCombo").SelectedIndex = position;
            Find<Button>(form, button).PerformClick();
            return true;
        }

        static string _messageBoxText;

        // Clicks the button and closes the message box it shows; keeps the box's text, or null
        // when none was shown.
        static void ClickAndCloseMessageBox(string id)
        {
            _messageBoxText = null;
            ClickWithDialog(id, () =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return false;
                _messageBoxText = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
                return true;
            });
        }

        // Clicks the ribbon button while a UI timer drives the dialog it opens: act runs on each
        // tick of the dialog's message loop until it returns true.
        static void ClickWithDialog(string id, Func<bool> act)
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    if (!act()) timer.Start();
                };
                timer.Start();
                AddInSession.Click(id);
            }
        }

        static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// An HTTP listener on 127.0.0.1 that answers every request with the set status and page
        /// and keeps the request lines.
        sealed class PageListener : IDisposable
        {
            private readonly TcpListener _tcp = new TcpListener(IPAddress.Loopback, 0);
            private readonly List<string> _requests = new List<string>();
            public volatile string Status = "200 OK";
            public volatile string Body = "";

            public PageListener()
            {
                _tcp.Start();
                _tcp.BeginAcceptTcpClient(Accept, null);
            }

            public string BaseUrl
            {
                get { return "http://127.0.0.1:" + ((IPEndPoint)_tcp.LocalEndpoint).Port + "/"; }
            }

            public string[] Requests
            {
                get { lock (_requests) return _requests.ToArray(); }
            }

            private void Accept(IAsyncResult ar)
            {
                TcpClient client;
                try
                {
                    client = _tcp.EndAcceptTcpClient(ar);
                    _tcp.BeginAcceptTcpClient(Accept, null);
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    stream.ReadTimeout = 5000;
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string line = reader.ReadLine();
                    lock (_requests) _requests.Add(line);
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    byte[] body = Encoding.UTF8.GetBytes(Body);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + Status + "\r\nContent-Type: text/html\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }

            public void Dispose()
            {
                _tcp.Stop();
            }
        }
    }
}
