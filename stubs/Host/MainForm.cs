// Stand-in for the host program: the main window showing the ribbon, tool windows, graphics view and output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace Host
{
    public class MainForm : Form
    {
        private readonly HostApp _host;
        private readonly TabControl _ribbon = new TabControl { Dock = DockStyle.Top, Height = 112 };
        private readonly TabControl _left = new TabControl { Dock = DockStyle.Left, Width = 280 };
        private readonly TabControl _right = new TabControl { Dock = DockStyle.Right, Width = 300 };
        private readonly TabControl _bottom = new TabControl { Dock = DockStyle.Bottom, Height = 170 };
        private readonly TabControl _documents = new TabControl { Dock = DockStyle.Fill };
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill };
        private readonly ListBox _output = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
        private readonly Dictionary<Window, TabPage> _pages = new Dictionary<Window, TabPage>();
        private readonly Timer _timer = new Timer { Interval = 500 };
        private string _ribbonState;
        private string _windowState;
        private bool _building;

        public MainForm(HostApp host)
        {
            _host = host;
            Text = "Host";
            Width = 1200;
            Height = 860;
            _left.TabPages.Add(NewPage("Station", _tree));
            _bottom.TabPages.Add(NewPage("Output", _output));
            ToolStrip bar = new ToolStrip();
            bar.Items.Add("Activate", null, (s, e) => After(_host.Activate));
            bar.Items.Add("Deactivate", null, (s, e) => After(_host.Deactivate));
            Controls.AddRange(new Control[] { _documents, _left, _right, _bottom, _ribbon, bar });
            _ribbon.SelectedIndexChanged += (s, e) =>
            {
                if (!_building && _ribbon.SelectedTab != null)
                {
                    UIEnvironment.ActiveRibbonTab = (RibbonTab)_ribbon.SelectedTab.Tag;
                }
            };
            _output.Items.AddRange(Logger.Messages.Select(m => (object)m.ToString()).ToArray());
            Logger.LogMessageAdded += OnLogMessage;
            FormClosed += (s, e) => Logger.LogMessageAdded -= OnLogMessage;
            _timer.Tick += (s, e) => RefreshViews();
            _timer.Start();
            BuildTree();
            RefreshViews();
        }

        private static TabPage NewPage(string text, Control control)
        {
            TabPage page = new TabPage(text);
            page.Controls.Add(control);
            return page;
        }

        private void OnLogMessage(object sender, LogMessageEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnLogMessage(sender, e)));
                return;
            }
            _output.Items.Add(e.Message.ToString());
            _output.TopIndex = _output.Items.Count - 1;
        }

        // Runs a host action (an exception goes to the output list), then shows what it changed
        // (after the click that ran it has returned).
        private void After(Action action)
        {
            HostApp.Run((action.Target as CommandBarControl)?.Caption ?? action.Method.Name, action);
            BeginInvoke(new Action(() =>
            {
                BuildTree();
                RefreshViews();
            }));
        }

        private void BuildTree()
        {
            _tree.Nodes.Clear();
            Station station = _host.Station;
            if (station == null)
            {
                return;
            }
            TreeNode root = _tree.Nodes.Add(station.Name);
            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                TreeNode controllerNode = root.Nodes.Add("Controller " + controller.Name);
                foreach (RsTask task in controller.Tasks)
                {
                    TreeNode taskNode = controllerNode.Nodes.Add("Task " + task.Name);
                    taskNode.Nodes.Add("Robot " + task.Mechanism?.Name);
                    foreach (RsDataDeclaration data in task.FindDataDeclarationsByType(typeof(RsToolData)).Concat(task.FindDataDeclarationsByType(typeof(RsWorkObject))))
                    {
                        taskNode.Nodes.Add((data is RsToolData ? "Tool " : "Work object ") + data.Name);
                    }
                }
            }
            _tree.ExpandAll();
        }

        // Rebuilds the ribbon and the docked windows when the UI model has changed.
        private void RefreshViews()
        {
            string ribbonState = string.Join("|", UIEnvironment.RibbonTabs.Select(t => t.Id + t.Caption + string.Concat(t.Groups.Select(g => g.Caption + string.Concat(g.Controls.Select(Describe))))));
            ribbonState += UIEnvironment.ActiveRibbonTab?.Id;
            if (ribbonState != _ribbonState)
            {
                _ribbonState = ribbonState;
                BuildRibbon();
            }
            string tabId = UIEnvironment.ActiveRibbonTab?.Id;
            string windowState = string.Join("|", UIEnvironment.Windows.Select(w => w.GetHashCode() + w.Caption + IsShown(w, tabId) + ((w as ToolWindow)?.DockStyle)));
            if (windowState != _windowState)
            {
                _windowState = windowState;
                BuildWindows(tabId);
            }
        }

        private static string Describe(CommandBarControl control)
        {
            StringBuilder text = new StringBuilder().Append(control.Id).Append(control.Caption).Append(control.IsEnabled);
            text.Append((control as CommandBarButton)?.IsChecked).Append((control as CommandBarComboBox)?.SelectedIndex);
            CommandBarPopup popup = control as CommandBarPopup;
            if (popup != null)
            {
                text.Append('[').Append(string.Concat(Items(popup).Select(Describe))).Append(']');
            }
            return text.ToString();
        }

        private static IEnumerable<CommandBarControl> Items(CommandBarPopup popup)
        {
            IEnumerable<CommandBarControl> items = popup.Controls;
            CommandBarGalleryPopup gallery = popup as CommandBarGalleryPopup;
            return gallery != null ? items.Concat(gallery.GalleryControls) : items;
        }

        private static bool IsShown(Window window, string tabId)
        {
            ToolWindow tool = window as ToolWindow;
            return window.Visible && (tool == null || tool.GetTabVisibility(tabId));
        }

        private void BuildRibbon()
        {
            _building = true;
            foreach (TabPage old in _ribbon.TabPages.Cast<TabPage>().ToList())
            {
                _ribbon.TabPages.Remove(old);
                old.Dispose();
            }
            foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
            {
                FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (RibbonGroup group in tab.Groups)
                {
                    FlowLayoutPanel controls = new FlowLayoutPanel { Top = 16, Left = 3, AutoSize = true, WrapContents = false };
                    controls.Controls.AddRange(group.Controls.Select(CreateControl).ToArray());
                    GroupBox box = new GroupBox { Text = group.Caption, Height = 72, Width = Math.Max(controls.PreferredSize.Width, 60) + 8 };
                    box.Controls.Add(controls);
                    groups.Controls.Add(box);
                }
                TabPage page = NewPage(tab.Caption, groups);
                page.Tag = tab;
                _ribbon.TabPages.Add(page);
                if (tab == UIEnvironment.ActiveRibbonTab)
                {
                    _ribbon.SelectedTab = page;
                }
            }
            _building = false;
        }

        private Control CreateControl(CommandBarControl control)
        {
            CommandBarPopup popup = control as CommandBarPopup;
            CommandBarButton button = control as CommandBarButton;
            CommandBarComboBox combo = control as CommandBarComboBox;
            if (popup != null || button != null)
            {
                Button face = new Button { Text = control.Caption + (popup != null ? " \u25BE" : ""), Image = control.Image, AutoSize = true, Enabled = control.IsEnabled };
                face.TextImageRelation = TextImageRelation.ImageAboveText;
                face.Click += (s, e) =>
                {
                    if (button != null)
                    {
                        After(button.Execute);
                        return;
                    }
                    ContextMenuStrip menu = new ContextMenuStrip();
                    AddMenuItems(menu.Items, popup);
                    menu.Show(face, 0, face.Height);
                };
                return face;
            }
            if (combo != null)
            {
                ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = combo.Width > 0 ? combo.Width : 120 };
                list.Items.AddRange(combo.Items.Select(i => (object)i.Text).ToArray());
                list.SelectedIndex = combo.SelectedIndex;
                list.SelectedIndexChanged += (s, e) => combo.SelectedIndex = list.SelectedIndex;
                return list;
            }
            return new Label { Text = control.Caption ?? "|", AutoSize = true };
        }

        private void AddMenuItems(ToolStripItemCollection menu, CommandBarPopup popup)
        {
            IEnumerable<CommandBarControl> items = Items(popup);
            foreach (CommandBarControl control in popup.ClickButton != null ? new[] { popup.ClickButton }.Concat(items) : items)
            {
                if (control is CommandBarSeparator)
                {
                    menu.Add(new ToolStripSeparator());
                    continue;
                }
                ToolStripMenuItem item = new ToolStripMenuItem(control.Caption, control.Image) { Enabled = control.IsEnabled };
                CommandBarButton button = control as CommandBarButton;
                if (button != null)
                {
                    item.Checked = button.IsChecked;
                    item.Click += (s, e) => After(button.Execute);
                }
                if (control is CommandBarPopup)
                {
                    AddMenuItems(item.DropDownItems, (CommandBarPopup)control);
                }
                menu.Add(item);
            }
        }

        private void BuildWindows(string tabId)
        {
            foreach (TabControl side in new[] { _left, _right, _bottom, _documents })
            {
                foreach (TabPage page in side.TabPages.Cast<TabPage>().Where(p => p.Tag is Window).ToList())
                {
                    side.TabPages.Remove(page);
                }
            }
            foreach (Window gone in _pages.Keys.Except(UIEnvironment.Windows).ToList())
            {
                _pages[gone].Controls.Clear();
                _pages.Remove(gone);
            }
            foreach (Window window in UIEnvironment.Windows.Where(w => IsShown(w, tabId)))
            {
                TabPage page;
                if (!_pages.TryGetValue(window, out page))
                {
                    page = new TabPage { Tag = window };
                    _pages[window] = page;
                }
                page.Text = window.Caption;
                if (window.Control != null && window.Control.Parent != page)
                {
                    // The right dock widens to the widest window docked there, as laid out.
                    if ((window as ToolWindow)?.DockStyle == DockStyle.Right)
                    {
                        _right.Width = Math.Max(_right.Width, window.Control.Width + 12);
                    }
                    window.Control.Dock = DockStyle.Fill;
                    page.Controls.Clear();
                    page.Controls.Add(window.Control);
                }
                ToolWindow tool = window as ToolWindow;
                TabControl side = tool == null ? _documents : tool.DockStyle == DockStyle.Right ? _right : tool.DockStyle == DockStyle.Bottom ? _bottom : _left;
                side.TabPages.Add(page);
                if (tool != null && tool.ActiveTab)
                {
                    side.SelectedTab = page;
                }
            }
            _right.Visible = _right.TabPages.Count > 0;
        }
    }
}
