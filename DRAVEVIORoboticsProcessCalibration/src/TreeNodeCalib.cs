using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// Base of the nodes of the calibration tree: a node with a popup menu of command buttons,
    /// shown by the explorer on right click.
    /// </summary>
    public class TreeNodeCalib : TreeNode
    {
        protected CommandBarPopup _popup;

        public TreeNodeCalib(string name)
        {
            Name = name;
            Text = name;

            _popup = new CommandBarPopup(name, name);
            _popup.Enabled = CommandBarPopupEnableMode.Application;
        }

        /// <summary>
        /// The popup's buttons, in the order they were added.
        /// </summary>
        public CommandBarControlCollection PopupButtons
        {
            get { return _popup.Controls; }
        }

        /// <summary>
        /// Adds a button to the node's popup menu; handler runs when it is clicked.
        /// </summary>
        public CommandBarButton AddPopupButton(string buttonId, string buttonCaption, Image buttonImg, ExecuteCommandEventHandler handler)
        {
            CommandBarButton button = new CommandBarButton(buttonId, buttonCaption);
            button.Image = buttonImg;
            button.LargeImage = buttonImg;
            button.DefaultEnabled = true;
            if (handler != null)
            {
                button.ExecuteCommand += handler;
            }
            _popup.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Shows the popup menu at a screen position; a node without buttons shows nothing.
        /// </summary>
        public virtual void Popup(Point pt)
        {
            if (_popup.Controls.Count > 0)
            {
                _popup.Show(pt.X, pt.Y);
            }
        }
    }
}
