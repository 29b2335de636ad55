using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Host;
using Xunit;

namespace CAMConverter.Tests
{
    /// The host example with the add-in loaded and activated behind the licence: OnActivate
    /// stops at the licence check, then this does what OnActivate does after it through
    /// MainClass's own members. The version check is left out: it would go to the internet.
    public class AddInSession : IDisposable
    {
        static HostApp _host;
        public HostApp Host { get { return _host; } }
        public MainClass Main { get; private set; }
        public Station Station { get { return _host.Station; } }
        public RobotGroup RobotGroup { get { return CAMConvertMainDatas.Instance.RobotGroupRoot; } }

        public AddInSession()
        {
            if (_host == null)
            {
                _host = new HostApp();
                _host.RegisterHostCommands();
                _host.LoadAddIn(typeof(MainClass).Assembly.Location);
            }
            _host.Open(Path.Combine(TestStation.RepoRoot, "stubs", "Host", "Station.xml"));
            Main = _host.AddIns.OfType<MainClass>().Single();
            string reason;
            Assert.True(Main.CanActivate(out reason));
            Assert.False(Main.OnActivate());
            ActivateBehindLicence();
        }

        object Field(string name) { return typeof(MainClass).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(Main); }
        void SetField(string name, object value) { typeof(MainClass).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).SetValue(Main, value); }
        object Call(string name) { return typeof(MainClass).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(Main, null); }
        T Handler<T>(string name) where T : class
        {
            MethodInfo m = typeof(MainClass).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            return (T)(object)(m.IsStatic ? Delegate.CreateDelegate(typeof(T), m) : Delegate.CreateDelegate(typeof(T), Main, m));
        }

        void ActivateBehindLicence()
        {
            while (UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID] != null)
                UIEnvironment.RibbonTabs.Remove(UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID]);
            SetField("_stationClosed", false);
            SetField("_app", null);
            SetField("_preLoadData", PreLoadData.Load());
            Project.ActiveProject.Saving += Handler<SavingProjectEventHandler>("OnProjectSaving");
            Project.ActiveProject.Saved += Handler<EventHandler>("OnProjectSaved");
            ProjectObject.ProjectObjectChanged += Handler<ProjectObjectChangedEventHandler>("ProjectObject_ProjectObjectChanged");
            Station.ActiveStation.Closed += Handler<EventHandler>("stn_Closed");
            Station.ActiveStation.IsDirty = true;
            CAMConvertMainDatas.Instance.RobotGroupRoot.Reset();
            Call("createRibbon");
            Call("createPostTree");
            CutterLib.Instance.Load();
            ((StationSerializer)Field("_stationSerializer")).OnLoad();
            UpdaterManager updater = new UpdaterManager(MainClass.App);
            updater.Add(new Updater_2021_1_to_2021_2());
            updater.Update();
            MainClass.Browser.UpdateTree();
            UIEnvironment.ActiveRibbonTabChanged += CAMConvertMainDatas.Instance.RobotGroupRoot.UIEnvironment_ActiveRibbonTabChanged;
            PathEdit.RIBBON_TAB_ID_POWER_PAC = MainClass.THIS_ADDIN_ID;
            PathEdit.POST_TREE_STRING_ID = MainClass.THIS_ADDIN_ID;
            ConvertCalculator.SimTolerance = UICAMConverterSettings.Instance.Options.SimTolerance;
            _host.ActiveAddIns.Add(Main);
        }

        /// Activates again on the same station after a deactivation that left it open: OnActivate
        /// stops at the licence, then the same steps as the first activation.
        public void Reactivate()
        {
            Assert.False(Main.OnActivate());
            ActivateBehindLicence();
        }

        /// Clicks a ribbon or menu button as the host does.
        public static void Click(string id)
        {
            CommandBarButton.FromID(id).Execute();
        }

        /// Runs act while a timer answers the first open form of type T whose type name holds name.
        public static void WithForm<T>(Action<T> answer, Action act, string name = "") where T : System.Windows.Forms.Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains(name));
                if (form != null)
                {
                    timer.Stop();
                    answer(form);
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Stop();
            }
        }

        /// Closing the station deactivates the add-in through the host's DeactivatePowerPac.
        public void Dispose()
        {
            Station.Close();
        }
    }
}
