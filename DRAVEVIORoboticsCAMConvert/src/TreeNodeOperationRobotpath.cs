/*
 * Shows the robot path computed for one operation as a preview in the scene and keeps the node
 * icon in step with the path's status. The preview is built on the first show and rebuilt whenever
 * the operation data marks it out of date; losing focus only hides it, while Clear discards it.
 * The context menu switches the path between a user-edited (locked) state and an out-of-date
 * state, then tells the path editor to refresh its lock display.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using static DRAVEVIO.Robotics.CAMConvert.Resources;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class TreeNodeOperationRobotpath : TreeNodeCAM
	{
		#region field
		/// <summary>
		/// Null until the first Action with a non-empty path, and again after Clear.
		/// </summary>
		private RobotPathPreview _preview;
		#endregion

		#region constructors
		public TreeNodeOperationRobotpath(string name, int imgindex, Operation _operation)
			: base(name, imgindex, _operation)
		{
			// Status changes on the robot path are routed to SetStatus through this subscription.
			_Opera.Robotpath.Attach(new UpdateHandle(this.SetStatus));
		}
		#endregion

		public bool IsPreviewVisible {
			get { return this._preview != null && this._preview.IsVisible; }
		}

		#region methods
		public override void Action()
		{
			List<RobotInstructionNode> pointlist = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(_Opera);

			// When there is no robot path, nothing is drawn and any existing preview is left as it
			// is.
			if ((pointlist != null) && (pointlist.Count > 0))
			{
				// The preview is rebuilt when none exists yet or the operation flags it stale; the
				// old one is cleared first so its graphics are not left behind.
				if ((_preview == null) || _Opera.theOperationData.RobotPathPreviewOutofData)
				{
					if (_preview != null)
					{
						_preview.Clear();
					}
					_preview = new RobotPathPreview();
					_preview.Draw(pointlist);
					_preview.Attach();
					// Resetting the flag lets later calls reuse this preview until the data is
					// marked stale again.
					if (_Opera.theOperationData.RobotPathPreviewOutofData)
					{
						_Opera.theOperationData.RobotPathPreviewOutofData = false;
					}
				}
				_preview.Show();
			}
		}
		public override void Selection()
		{
			if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
			{
				if (_Opera != null)
				{
					Operation opera = _Opera;
					CAMConvertMainDatas.Instance.RobotGroupRoot.UpdatePathEditor(opera.Parent.GetProgramGroupData(), opera.theOperationData, false, true);
				}
			}
		}
		public override void LostFocus()
		{
			if (_preview != null)
			{
				_preview.Hide();
			}
		}
		public override void Clear()
		{
			if (_preview != null)
			{
				_preview.Clear();
				_preview = null;
			}
		}

		protected override void CreatePopup()
		{
			string unlockStatusText;
			// The caption names the action the button will perform: unlock for a user-edited path,
			// lock otherwise.
			if (_Opera.Robotpath.Status == NodeStatus.UserEdited)
				unlockStatusText = DRAVEVIO.Robotics.Process.App.Resources.BTN_UNLOCK_CAP;
			else
				unlockStatusText = DRAVEVIO.Robotics.Process.App.Resources.BTN_LOCK_CAP;
			CommandBarButton button = AddPopupButton("BtnUnlock", unlockStatusText, ppImages.treenode_unlock);
			button.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
		}
		private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			CommandBarButton button = sender as CommandBarButton;
			if (_Opera.Robotpath.Status == NodeStatus.UserEdited)
			{
				button.Caption = DRAVEVIO.Robotics.Process.App.Resources.BTN_LOCK_CAP;
				button.Image = ppImages.treenode_unlock;
				// Unlocking does not restore the earlier status; it marks the path out of date.
				_Opera.Robotpath.Status = NodeStatus.OutOfTime;
			}
			else
			{
				button.Caption = DRAVEVIO.Robotics.Process.App.Resources.BTN_UNLOCK_CAP;
				button.Image = ppImages.treenode_lock;
				_Opera.Robotpath.Status = NodeStatus.UserEdited;
			}

			// To synchronize the lock status changed by node's context menu in both windows - PathEditor and Browser tree.
			if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit != null)
			{
				CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.UpdateForLockStatus();
			}
		}
		
		protected override void SetImageIndex(NodeStatus status)
		{
			// Statuses without a case, such as Inherit, leave the current icon unchanged.
			switch (status) {
				case NodeStatus.None:
					ImageIndex = (int)Images.NodeProgramDataTypes_Path_None;
					break;
				case NodeStatus.Wrong:
					ImageIndex = (int)Images.NodeProgramDataTypes_Path_Failed;
					break;
				case NodeStatus.OutOfTime:
					ImageIndex = (int)Images.NodeProgramDataTypes_Path_Deprecated;
					break;
				case NodeStatus.Right:
					ImageIndex = (int)Images.NodeProgramDataTypes_Path_Completed;
					break;
				case NodeStatus.UserEdited:
					ImageIndex = (int)Images.NodeProgramDataTypes_Path_Edited;
					break;
			}
		}
		#endregion
	}
}
