using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.MachiningPlus
{
    /// <summary>
    /// Turns the machining add-in's ribbon tab and browser tree off while an editor is open.
    /// </summary>
    public static class UIHelper
    {
        public const string RIBBON_TAB_ID = "ADDIN_MACHINING_PLUS_ID";

        // The buttons that were enabled when the ribbon was turned off.
        private static readonly List<CommandBarButton> _disabled = new List<CommandBarButton>();

        /// <summary>
        /// Off: every enabled button of the tab is disabled and remembered, and the tree takes no
        /// input. On: the remembered buttons and the tree are enabled again.
        /// </summary>
        public static void EnableRibbonAndTree(bool enable)
        {
            if (enable)
            {
                foreach (CommandBarButton button in _disabled)
                {
                    button.DefaultEnabled = true;
                }
                _disabled.Clear();
            }
            else
            {
                foreach (CommandBarButton button in TabButtons())
                {
                    if (button.DefaultEnabled)
                    {
                        button.DefaultEnabled = false;
                        _disabled.Add(button);
                    }
                }
            }
            ONT.Instance.Enabled = enable;
        }

        private static IEnumerable<CommandBarButton> TabButtons()
        {
            RibbonTab tab = UIEnvironment.RibbonTabs[RIBBON_TAB_ID];
            if (tab == null)
            {
                yield break;
            }
            foreach (RibbonGroup group in tab.Groups)
            {
                foreach (CommandBarControl control in group.Controls)
                {
                    CommandBarButton button = control as CommandBarButton;
                    if (button != null)
                    {
                        yield return button;
                    }
                    CommandBarGalleryPopup popup = control as CommandBarGalleryPopup;
                    if (popup != null)
                    {
                        if (popup.ClickButton != null)
                        {
                            yield return popup.ClickButton;
                        }
                        foreach (CommandBarControl item in popup.GalleryControls)
                        {
                            if (item is CommandBarButton)
                            {
                                yield return (CommandBarButton)item;
                            }
                        }
                    }
                }
            }
        }
    }
}
