// Stand-in for the host program: opens a station, loads the add-in and runs the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace Host
{
    public class HostApp
    {
        // Entry classes the add-in declares besides its HostedAddInBase subclasses, by full name.
        public static readonly string[] EntryClassNames = { "DRAVEVIO.Robotics.Process.MachiningPlusLocal.Entry" };

        public Station Station { get; private set; }

        public DocumentWindow GraphicsWindow { get; private set; }

        public List<HostedAddInBase> AddIns { get; } = new List<HostedAddInBase>();

        public List<object> Entries { get; } = new List<object>();

        public List<HostedAddInBase> ActiveAddIns { get; } = new List<HostedAddInBase>();

        // The ribbon tabs there were before each add-in's last activation; the tabs added since go
        // when it is deactivated.
        private readonly Dictionary<HostedAddInBase, List<RibbonTab>> _tabsBefore = new Dictionary<HostedAddInBase, List<RibbonTab>>();

        // Whether commands may open dialogs (false when tests drive the host).
        public bool Interactive { get; set; }

        // Closes the open station and opens a working copy of the station file under the user's temp
        // folder (the station's system folder is resolved beside it); shows it in a graphics view.
        public Station Open(string stationPath)
        {
            Station?.Close();
            string folder = Path.Combine(Path.GetTempPath(), "HostStation");
            Directory.CreateDirectory(folder);
            string copy = Path.Combine(folder, Path.GetFileName(stationPath));
            if (!string.Equals(Path.GetFullPath(stationPath), copy, StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(stationPath, copy, true);
            }
            Station = StationLoader.Load(copy);
            MachiningAddIn.ShowBrowser(Station);
            if (GraphicsWindow == null)
            {
                GraphicsWindow = new DocumentWindow("GraphicView", new GraphicControl(), "View1");
                UIEnvironment.Windows.Add(GraphicsWindow);
                Window.ActiveWindow = GraphicsWindow;
            }
            Logger.AddMessage("Station opened: " + Path.GetFileName(stationPath));
            return Station;
        }

        // Loads the add-in assembly and creates its entry classes; returns how many were created.
        public int LoadAddIn(string path)
        {
            Run("Loading " + Path.GetFileName(path), () =>
            {
                Assembly assembly = Assembly.LoadFrom(path);
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types.Where(t => typeof(HostedAddInBase).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    Run(type.Name + ".OnLoad", () =>
                    {
                        HostedAddInBase addIn = (HostedAddInBase)Activator.CreateInstance(type);
                        AddIns.Add(addIn);
                        addIn.OnLoad();
                    });
                }
                MachiningAddIn.AddTab();
                foreach (Type type in EntryClassNames.Select(n => assembly.GetType(n, false)).Where(t => t != null))
                {
                    Run(type.FullName, () => Entries.Add(Activator.CreateInstance(type)));
                }
            });
            if (AddIns.Count + Entries.Count == 0)
            {
                Logger.AddMessage(new LogMessage("no add-in class was found", LogMessageSeverity.Warning));
            }
            return AddIns.Count + Entries.Count;
        }

        // Activates every inactive add-in that says it can be activated.
        public void Activate()
        {
            if (AddIns.Count == 0)
            {
                Logger.AddMessage("No add-in to activate");
            }
            foreach (HostedAddInBase addIn in AddIns.Except(ActiveAddIns))
            {
                string reason;
                bool active = false;
                if (!addIn.CanActivate(out reason))
                {
                    Logger.AddMessage(new LogMessage(addIn.GetType().Name + " cannot be activated: " + reason, LogMessageSeverity.Warning));
                    continue;
                }
                _tabsBefore[addIn] = UIEnvironment.RibbonTabs.ToList();
                Run(addIn.GetType().Name + ".OnActivate", () => active = addIn.OnActivate());
                if (active)
                {
                    ActiveAddIns.Add(addIn);
                }
                Logger.AddMessage(addIn.GetType().Name + (active ? " activated" : " did not activate"));
            }
        }

        // Deactivates every active add-in that says it can be deactivated.
        public void Deactivate()
        {
            foreach (HostedAddInBase addIn in ActiveAddIns.ToList())
            {
                string reason;
                if (!addIn.CanDeactivate(out reason))
                {
                    Logger.AddMessage(new LogMessage(addIn.GetType().Name + " cannot be deactivated: " + reason, LogMessageSeverity.Warning));
                    continue;
                }
                bool done = false;
                Run(addIn.GetType().Name + ".OnDeactivate", () => done = addIn.OnDeactivate());
                List<RibbonTab> before;
                if (done)
                {
                    ActiveAddIns.Remove(addIn);
                }
                if (done && _tabsBefore.TryGetValue(addIn, out before))
                {
                    foreach (RibbonTab tab in UIEnvironment.RibbonTabs.Except(before).ToList())
                    {
                        UIEnvironment.RibbonTabs.Remove(tab);
                    }
                }
                Logger.AddMessage(addIn.GetType().Name + (done ? " deactivated" : " stays active"));
            }
        }

        // The host's own commands that the add-in runs by id; each is logged when run.
        public void RegisterHostCommands()
        {
            Register("FileSave", () => Project.ActiveProject?.Save());
            Register("DeactivatePowerPac", Deactivate);
            Register("JumpHome", () =>
            {
                Mechanism robot = Station?.ActiveTask?.Mechanism;
                robot?.SetJointValues(robot.GetHomePosition(), false);
            });
            Register("SimulationPlay", Simulator.Start);
            Register("SimulationReset", Simulator.Stop);
            Register("FileImportGeometry", ImportGeometry);
            // The Home tab's Freehand group (the drag modes), which add-ins borrow while dragging.
            CommandBarComboBox freehand = new CommandBarComboBox("Freehand");
            foreach (string mode in new[] { "Select", "Move", "Rotate", "Jog joint", "Jog linear" })
            {
                freehand.Items.Add(new CommandBarComboBoxItem(mode));
            }
            RibbonTab home = new RibbonTab("Home", "Home");
            home.Groups.Add(new RibbonGroup("Freehand", "Freehand"));
            home.Groups["Freehand"].Controls.Add(freehand);
            UIEnvironment.RibbonTabs.Add(home);
            Register("ToolSetPosition", ShowSetPosition);
            foreach (string id in new[] { "WorkEnvelope", "ToolMechanismJointJog", "EditCopy", "EditCut", "EditDelete", "EditPaste", "EditRename", "FileDisconnectLibrary", "FileSaveAsLibrary", "ViewExamine", "ViewVisible" })
            {
                Register(id, null);
            }
        }

        private static void Register(string id, Action action)
        {
            new CommandBarButton(id, id).ExecuteCommand += (s, e) =>
            {
                Logger.AddMessage("Host command: " + e.Id);
                action?.Invoke();
            };
        }

        // The Set Position tool window: the selected object's pose in the chosen reference frame;
        // Apply places the object at the pose entered.
        private static void ShowSetPosition()
        {
            ToolWindow window = UIEnvironment.Windows.OfType<ToolWindow>().FirstOrDefault(w => w.HelpId == "ToolSetPosition");
            if (window == null)
            {
                var reference = new ReferenceComboBox();
                var apply = new Button { Text = "Apply" };
                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill };
                panel.Controls.AddRange(new Control[] { reference, new PositionControl(), new OrientationControl(), apply });
                reference.SelectedIndexChanged += (s, e) => ShowPose(panel);
                apply.Click += (s, e) => ApplyPose(panel);
                window = new ToolWindow("ToolSetPosition", panel, "Set Position") { HelpId = "ToolSetPosition" };
                UIEnvironment.Windows.Add(window);
            }
            window.Visible = true;
            ShowPose(window.Control);
        }

        private static void ShowPose(Control panel)
        {
            Transform moved = SelectedTransform();
            if (moved != null)
            {
                Matrix4 pose = ReferenceFrame(moved, panel).Inverse() * moved.GlobalMatrix;
                panel.Controls.OfType<PositionControl>().Single().Value = pose.Translation;
                panel.Controls.OfType<OrientationControl>().Single().Value = pose.EulerZYX;
            }
        }

        private static void ApplyPose(Control panel)
        {
            Transform moved = SelectedTransform();
            if (moved != null)
            {
                Vector3 position = panel.Controls.OfType<PositionControl>().Single().Value;
                Vector3 orientation = panel.Controls.OfType<OrientationControl>().Single().Value;
                moved.GlobalMatrix = ReferenceFrame(moved, panel) * new Matrix4(position, orientation);
            }
        }

        private static Transform SelectedTransform()
        {
            object selected = DRAVEVIO.Robotics.RobotStudio.Selection.SelectedObjects.SingleSelectedObject;
            return selected is RsTarget target ? target.Transform : (selected as GraphicComponent)?.Transform;
        }

        // Local: the object's own pose; Parent: the frame the object is placed in.
        private static Matrix4 ReferenceFrame(Transform moved, Control panel)
        {
            RefCoordSysItem reference = panel.Controls.OfType<ReferenceComboBox>().Single().RefCoordSys.Current;
            if (reference is LocalRefCoordSys)
            {
                return moved.GlobalMatrix;
            }
            if (reference is ParentRefCoordSys)
            {
                return moved.GlobalMatrix * moved.Matrix.Inverse();
            }
            return reference is UcsRefCoordSys ? Station.ActiveStation.UCS.GlobalMatrix : Matrix4.Identity;
        }

        private void ImportGeometry()
        {
            if (!Interactive)
            {
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Import geometry" })
            {
                if (dialog.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
                {
                    Logger.AddMessage("Geometry chosen: " + dialog.FileName);
                }
            }
        }

        // Runs add-in code; an exception goes to the output list instead of ending the host.
        internal static void Run(string what, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Logger.AddMessage(new LogMessage(what + " failed: " + inner.GetType().Name + ": " + inner.Message, LogMessageSeverity.Error));
            }
        }
    }
}
