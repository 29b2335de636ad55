using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Opens the add-in's controls in host tool windows, one window per id, and tells a control
    /// that implements IToolWindowCtrl before its window is shown and after it is hidden.
    /// A window counts as open while it is in UIEnvironment.Windows.
    /// </summary>
    public static class ToolWindowManager
    {
        // The windows made here, watched for hiding and showing.
        private static readonly List<ToolWindow> _managed = new List<ToolWindow>();
        // Windows being shown by this class, which has already called BeforeShowToolWindow.
        private static readonly HashSet<ToolWindow> _showing = new HashSet<ToolWindow>();

        /// <summary>
        /// Shows the control in a new tool window docked as asked, on the given ribbon tab; when
        /// a window with this id is open already, that window is shown again (with the control
        /// it holds) and returned instead.
        /// </summary>
        public static ToolWindow Add(string id, string caption, Control control, DockStyle dockStyle, string tabId)
        {
            ToolWindow tw = SearchToolWindow(id);
            if (tw == null)
            {
                tw = new ToolWindow(id, control, caption);
                tw.Dock(dockStyle, null);
                tw.VisibleChanged += ToolWindow_VisibleChanged;
                _managed.Add(tw);
                _showing.Add(tw);
                try
                {
                    CallBeforeShow(tw);
                    tw.Visible = true;
                    UIEnvironment.Windows.Add(tw);
                }
                finally
                {
                    _showing.Remove(tw);
                }
            }
            else
            {
                Show(tw);
            }
            if (tabId != null)
                tw.SetTabVisibility(tabId, true);
            tw.ActiveTab = true;
            return tw;
        }

        /// <summary>
        /// The open tool window with the given id, or null.
        /// </summary>
        public static ToolWindow SearchToolWindow(string id)
        {
            Forget();
            foreach (Window window in UIEnvironment.Windows)
            {
                ToolWindow tw = window as ToolWindow;
                if (tw != null && tw.Id == id)
                    return tw;
            }
            return null;
        }

        public static void Hide(string id)
        {
            ToolWindow tw = SearchToolWindow(id);
            if (tw != null)
                Hide(tw);
        }

        /// <summary>
        /// Hides the window; it stays open, so Add with its id shows it again. The control's
        /// AfterHideToolWindow runs once it is hidden.
        /// </summary>
        public static void Hide(ToolWindow tw)
        {
            if (tw == null || !tw.Visible)
                return;
            // A window not made here is not watched; its control is told here.
            bool watched = _managed.Contains(tw);
            tw.VisibleLocked = false;
            tw.Visible = false;
            if (!watched && !tw.Visible)
                CallAfterHide(tw);
        }

        /// <summary>
        /// Hides every window opened through this class.
        /// </summary>
        public static void HideAll()
        {
            Forget();
            foreach (ToolWindow tw in _managed.ToArray())
                Hide(tw);
        }

        public static void Remove(string id)
        {
            ToolWindow tw = SearchToolWindow(id);
            if (tw != null)
                Remove(tw);
        }

        /// <summary>
        /// Hides the window (telling its control) and takes it out of the host for good.
        /// </summary>
        public static void Remove(ToolWindow tw)
        {
            if (tw == null)
                return;
            // The control's AfterHideToolWindow may itself remove the window again.
            Hide(tw);
            tw.VisibleChanged -= ToolWindow_VisibleChanged;
            _managed.Remove(tw);
            UIEnvironment.Windows.Remove(tw);
        }

        private static void Show(ToolWindow tw)
        {
            if (tw.Visible)
                return;
            _showing.Add(tw);
            try
            {
                CallBeforeShow(tw);
                tw.Visible = true;
            }
            finally
            {
                _showing.Remove(tw);
            }
        }

        private static void ToolWindow_VisibleChanged(object sender, System.EventArgs e)
        {
            ToolWindow tw = sender as ToolWindow;
            if (tw == null)
                return;
            if (!tw.Visible)
                CallAfterHide(tw);
            else if (!_showing.Contains(tw))
                CallBeforeShow(tw); // shown by someone else (e.g. the host or tw.Visible = true)
        }

        private static void CallBeforeShow(ToolWindow tw)
        {
            IToolWindowCtrl ctrl = tw.Control as IToolWindowCtrl;
            if (ctrl != null)
                ctrl.BeforeShowToolWindow(tw);
        }

        private static void CallAfterHide(ToolWindow tw)
        {
            IToolWindowCtrl ctrl = tw.Control as IToolWindowCtrl;
            if (ctrl != null)
                ctrl.AfterHideToolWindow(tw);
        }

        // Stops watching windows that were taken out of the host elsewhere (e.g. by a control's
        // AfterHideToolWindow or ToolWindow.Close).
        private static void Forget()
        {
            for (int i = _managed.Count - 1; i >= 0; i--)
            {
                ToolWindow tw = _managed[i];
                if (!UIEnvironment.Windows.Contains(tw))
                {
                    tw.VisibleChanged -= ToolWindow_VisibleChanged;
                    _managed.RemoveAt(i);
                }
            }
        }
    }
}
