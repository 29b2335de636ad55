/*
 * Browser node for an operation's target configuration settings: its icon follows the settings'
 * status, and its single menu entry opens the target configuration settings for the operation.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using static DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class TreeNodeOperationTargetcfg : TreeNodeCAM
	{
		#region constructors
		public TreeNodeOperationTargetcfg(string name, int imgindex, Operation _operation)
			: base(name, imgindex, _operation)
		{
			// Subscribes to status changes of the settings so the icon can follow them.
			_Opera.Property.TargetconfigSettings.Attach(new UpdateHandle(this.SetStatus));
		}
		#endregion
		
		protected override void CreatePopup()
		{
			CommandBarButton button = AddPopupButton("BtnSettings", DRAVEVIO.Robotics.Process.App.Resources.Edit, ppImages.treenode_property_16);
			button.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
		}
		private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings(_Opera);
		}
		
		protected override void SetImageIndex(NodeStatus status)
		{
			// Out of date, solved and inherited each map to an icon; any other status keeps the
			// current one.
			switch (status) {
				case NodeStatus.OutOfTime:
					ImageIndex = (int)Images.NodeOperationDataTypes_Solvedoutofdate;
					break;
				case NodeStatus.Right:
					ImageIndex = (int)Images.NodeOperationDataTypes_Solvedok;
					break;
				case NodeStatus.Inherit:
					ImageIndex = (int)Images.NodeOperationDataTypes_Defaultstatus;
					break;
				default:
					break;
			}
		}
	}
}
