/*
 * Tree node for the robot group's target configuration settings, the robot-level counterpart of
 * TreeNodeProgramTargetcfg. The constructor attaches SetStatus to TargetconfigSettings on the
 * robot group, the popup's edit button opens the settings dialog, and SetImageIndex maps the
 * status to an icon using the same indices as the program-level node.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Node of tree view
    /// </summary>
    public class TreeNodeRobotTargetcfg : TreeNodeCAM
    {
        public TreeNodeRobotTargetcfg(string name, int imgindex)
            : base(name, imgindex)
        {
            //
            // Attach this TreeNodeCAM to update manager.
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.TargetconfigSettings.Attach(new UpdateHandle(SetStatus));
        }

        protected override void CreatePopup()
        {
            CommandBarButton but1 = AddPopupButton("BtnSettings", DRAVEVIO.Robotics.Process.App.Resources.Edit, DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.treenode_property_16);
            but1.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        /// <summary>
        /// Uses the overload without a program group; the program-level node passes its own group
        /// instead.
        /// </summary>
        void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            //
            // Show dialog
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings();
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // OutOfTime, Right and Inherit are the only statuses handled; others leave the image
            // unchanged.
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
