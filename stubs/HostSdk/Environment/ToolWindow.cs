// Stand-in for the host program's SDK: a window docked beside the document area.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class ToolWindow : Window
    {
        private readonly Dictionary<string, bool> _tabVisibility = new Dictionary<string, bool>();

        public ToolWindow(string id, Control control, string caption)
            : base(id, control, caption)
        {
        }

        // Raised when Dock moves the window.
        public event EventHandler DockChanged;

        public DockStyle DockStyle { get; private set; } = DockStyle.Left;

        // The window this one is docked against, or null for the side itself.
        public ToolWindow DockReference { get; private set; }

        // Whether the window is the selected tab among the windows docked with it.
        public bool ActiveTab { get; set; }

        public void Dock(DockStyle style, ToolWindow referenceWindow)
        {
            DockStyle = style;
            DockReference = referenceWindow;
            DockChanged?.Invoke(this, EventArgs.Empty);
        }

        // Shows or hides the window while the given ribbon tab is active.
        public void SetTabVisibility(string tabId, bool visible)
        {
            _tabVisibility[tabId] = visible;
        }

        public bool GetTabVisibility(string tabId)
        {
            bool visible;
            return tabId == null || !_tabVisibility.TryGetValue(tabId, out visible) || visible;
        }

        // Hides the window and removes it from the host.
        public void Close()
        {
            VisibleLocked = false;
            Visible = false;
            UIEnvironment.Windows.Remove(this);
        }
    }
}
