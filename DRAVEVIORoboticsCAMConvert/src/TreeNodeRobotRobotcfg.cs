/*
 * Tree node for the robot group's robot configuration. The constructor attaches SetStatus to
 * RobotConfig on the robot group from CAMConvertMainDatas.Instance, so changes there update the
 * node. Its single popup button, named for station editing, calls ShowStation, and SetImageIndex
 * maps the status to an icon.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Node of tree view
    /// </summary>
    public class TreeNodeRobotRobotcfg : TreeNodeCAM
    {
        public TreeNodeRobotRobotcfg(string name, int imgindex)
            : base(name, imgindex)
        {
            //
            // Attach this TreeNodeCAM to update manager.
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Attach(new UpdateHandle(SetStatus));
        }

        protected override void CreatePopup()
        {
            CommandBarButton but1 = AddPopupButton("BtnEditStation", DRAVEVIO.Robotics.Process.App.Resources.Edit, DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.editstation_16);
            but1.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        /// <summary>
        /// The robot configuration has no dialog of its own here; the button opens the station
        /// dialog instead.
        /// </summary>
        void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            //
            // Show dialog
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowStation();
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // Only None and Right set an image; other statuses leave it unchanged.
            switch (status)
            {
                case NodeStatus.None:
                    ImageIndex = 14;
                    break;
                case NodeStatus.Right:
                    ImageIndex = 15;
                    break;
            }
        }
    }
}
