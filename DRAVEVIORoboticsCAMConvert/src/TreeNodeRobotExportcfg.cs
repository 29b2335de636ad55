/*
 * Tree node for the robot group's export configuration. It is built without a program group, and
 * the constructor attaches SetStatus to the export config on the single CAMConvertMainDatas
 * instance, so every such node follows the same settings. The popup holds one edit button that
 * opens the export settings dialog, and SetImageIndex maps the status to an icon.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Node of tree view
    /// </summary>
    public class TreeNodeRobotExportcfg : TreeNodeCAM
    {
        public TreeNodeRobotExportcfg(string name, int imgindex)
            : base(name, imgindex)
        {
            //
            // Attach this TreeNodeCAM to update manager.
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.Attach(new UpdateHandle(SetStatus));
        }

        protected override void CreatePopup()
        {
            CommandBarButton but1 = AddPopupButton("BtnExportSettings", DRAVEVIO.Robotics.Process.App.Resources.Edit, DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.exportsetting_16);
            but1.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            //
            // Show dialog for export setting
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowExportSetting();
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // Only None and Right set an image; any other status leaves ImageIndex unchanged.
            switch (status)
            {
                case NodeStatus.None:
                    ImageIndex = 16;
                    break;
                case NodeStatus.Right:
                    ImageIndex = 17;
                    break;
            }
        }
    }
}
