/*
 * Tree node for tooling that works at two levels: with no program group it follows the robot
 * group's shared tool setup, otherwise the group's own tooling. In both cases SetStatus is
 * attached to the chosen update source. Its popup has one edit button, and the handler passes that
 * button on to ShowToolSetup. SetImageIndex maps the status to an icon.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Node of tree view
    /// </summary>
    public class TreeNodeProgramTooling : TreeNodeCAM
    {
        public TreeNodeProgramTooling(string name, int imgindex, ProgramGroup ProgGroup)
            : base(name, imgindex, ProgGroup)
        {
            // A null program group selects the robot group's tool setup as the update source; a
            // non-null one selects that group's tooling, so exactly one subscription is made per
            // node.
            if (_ProgGoup == null)
            {
                //
                // Attach this TreeNodeCAM to update manager.
                // Tool setup changes update the status.
                //
                CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ToolSetup.Attach(new UpdateHandle(SetStatus));
            }
            else
            {
                //
                // Attach this TreeNodeCAM to update manager.
                // Sub-program tooling changes update the status.
                //
                _ProgGoup.Property.Tooling.Attach(new UpdateHandle(SetStatus));
            }
        }

        protected override void CreatePopup()
        {
            CommandBarButton but1 = null;
            but1 = AddPopupButton("BtnConvertToolSetup", DRAVEVIO.Robotics.Process.App.Resources.Edit, DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.toolsetup_16);
            but1.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CommandBarButton but;
            but = sender as CommandBarButton;
            // The button itself is handed to ShowToolSetup, so an event raised by anything that is
            // not a CommandBarButton is ignored rather than passing null along.
            if (but == null)
                return;

            //
            // Show dialog
            //
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowToolSetup(but);
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // None and Right are the only statuses handled; any other status keeps the current
            // image.
            switch (status)
            {
                case NodeStatus.None:
                    ImageIndex = 3;
                    break;
                case NodeStatus.Right:
                    ImageIndex = 4;
                    break;
            }
        }
    }
}
