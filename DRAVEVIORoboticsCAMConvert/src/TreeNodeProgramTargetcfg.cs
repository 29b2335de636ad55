/*
 * Tree node for the target configuration settings of one program group. The constructor attaches
 * SetStatus to that group's TargetconfigSettings, so changes there refresh the node's status. The
 * popup offers one edit button that opens the settings dialog for the same group, and
 * SetImageIndex picks the icon for the resulting status.
 */
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Node of tree view
    /// </summary>
    public class TreeNodeProgramTargetcfg : TreeNodeCAM
    {
        public TreeNodeProgramTargetcfg(string name, int imgindex,ProgramGroup ProgGroup)
            : base(name, imgindex,ProgGroup)
        {
            //
            // Attach this TreeNodeCAM to update manager.
            //
            _ProgGoup.Property.TargetconfigSettings.Attach(new UpdateHandle(SetStatus));
        }

        protected override void CreatePopup()
        {
            CommandBarButton but1 = AddPopupButton("BtnSettings", DRAVEVIO.Robotics.Process.App.Resources.Edit, DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.treenode_property_16);
            but1.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        /// <summary>
        /// Passes this node's own program group, unlike the robot-level node, so the dialog is
        /// opened for this group's settings.
        /// </summary>
        void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            //
            // Show dialog
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings(_ProgGoup);
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // Only these three statuses change the icon; any other status falls through the switch
            // and leaves ImageIndex as it was.
            switch (status)
            {
                case NodeStatus.OutOfTime:
                    ImageIndex = 18;
                    break;
                case NodeStatus.Right:
                    ImageIndex = 19;
                    break;
                case NodeStatus.Inherit:
                    ImageIndex = 20;
                    break;
            }
        }
    }
}
