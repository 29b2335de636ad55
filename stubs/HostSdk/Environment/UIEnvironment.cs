// Stand-in for the host program's SDK: the host's UI model (ribbon tabs, windows, main window).
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public static class UIEnvironment
    {
        private static RibbonTab _activeRibbonTab;

        public static event EventHandler ActiveRibbonTabChanged;

        public static RibbonTabCollection RibbonTabs { get; } = new RibbonTabCollection();

        public static WindowCollection Windows { get; } = new WindowCollection();

        // Owner for the add-in's dialogs; the host sets it to its main form.
        public static IWin32Window MainWindow { get; set; }

        // The selected tab; the first tab while none has been chosen.
        public static RibbonTab ActiveRibbonTab
        {
            get
            {
                if (_activeRibbonTab == null && RibbonTabs.Count > 0)
                {
                    return RibbonTabs[0];
                }
                return _activeRibbonTab;
            }
            set
            {
                if (_activeRibbonTab == value)
                {
                    return;
                }
                _activeRibbonTab = value;
                ActiveRibbonTabChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
