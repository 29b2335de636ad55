using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.MachiningPlus
{
    /// <summary>
    /// Base of an add-in's ribbon menu: adds popups to ribbon groups and buttons to popups, each
    /// running the given command handler.
    /// </summary>
    public class RibbonMenuBase
    {
        /// <summary>
        /// A gallery popup in the group; clicking the popup itself runs the handler with its id.
        /// </summary>
        protected CommandBarGalleryPopup AddPopupToRibbonGroup(RibbonGroup group, string id, string caption, string tip, Image img16, Image img32, ExecuteCommandEventHandler handler)
        {
            CommandBarGalleryPopup popup = new CommandBarGalleryPopup(id, caption);
            group.Controls.Add(popup);
            popup.ClickButton = new CommandBarButton(id, caption);
            popup.ClickButton.Image = img16;
            popup.ClickButton.LargeImage = img32;
            popup.ClickButton.HelpText = tip;
            popup.ClickButton.ExecuteCommand += handler;
            // Enabled while any of its buttons is.
            popup.Enabled = CommandBarPopupEnableMode.AllItems;
            popup.Image = img16;
            popup.LargeImage = img32;
            popup.HelpText = tip;
            popup.GalleryTextPosition = GalleryTextPosition.Below;
            return popup;
        }

        protected void AddButtonToPopup(CommandBarGalleryPopup popup, string id, string caption, string tip, Image img16, Image img32, ExecuteCommandEventHandler handler)
        {
            CommandBarButton button = new CommandBarButton(id, caption);
            popup.GalleryControls.Add(button);
            button.Image = img16;
            button.LargeImage = img32;
            button.HelpText = tip;
            button.ExecuteCommand += handler;
        }
    }
}
