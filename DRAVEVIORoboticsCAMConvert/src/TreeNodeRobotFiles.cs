/*
 * Tree node for the robot group's file settings. Built without a program group, it attaches
 * SetStatus to the Files property of the robot group held by CAMConvertMainDatas.Instance, so
 * updates to those settings refresh it. Its popup carries one edit button that opens the files
 * dialog, and SetImageIndex turns the status into an icon.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Node of tree view
    /// </summary>
    public class TreeNodeRobotFiles : TreeNodeCAM
    {
        public TreeNodeRobotFiles(string name, int imgindex)
            : base(name, imgindex)
        {
            //
            // Attach this TreeNodeCAM to update manager.
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.Files.Attach(new UpdateHandle(SetStatus));
        }

        protected override void CreatePopup()
        {
            CommandBarButton but1 = AddPopupButton("BtnFiles", DRAVEVIO.Robotics.Process.App.Resources.Edit, DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.treenode_files_none_16);
            but1.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            //
            // Show dialog
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowFiles();
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // Only None and Right set an image; any other status leaves ImageIndex unchanged.
            switch (status)
            {
                case NodeStatus.None:
                    ImageIndex = 12;
                    break;
                case NodeStatus.Right:
                    ImageIndex = 13;
                    break;
            }
        }
    }
}
