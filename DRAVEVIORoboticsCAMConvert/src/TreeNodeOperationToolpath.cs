/*
 * Browser node that shows an operation's tool path as a point cloud preview and hides it when the
 * node loses focus.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using static DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class TreeNodeOperationToolpath : TreeNodeCAM
	{
		#region field
		/// <summary>
		/// Built on the first Action and kept until Clear.
		/// </summary>
		private ToolPathPreview _preview;
		#endregion
		
		#region constructors
		public TreeNodeOperationToolpath(string name, int imgindex, Operation _operation)
			: base(name, imgindex, _operation)
		{
			_Opera.ToolPath.Attach(new UpdateHandle(this.SetStatus));
		}
		#endregion

		#region methods
		public override void Action()
		{
			List<TargetInfo> poslist = CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath(_Opera);
			// Unlike the robot path preview, there is no staleness check: an existing preview is
			// shown as it is, so new tool path data appears only after Clear.
			if (_preview == null)
			{
				_preview = new ToolPathPreview();
				_preview.DrawPointCloud(poslist);
				_preview.Attach();
			}
			_preview.Show();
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
		protected override void SetImageIndex(NodeStatus status)
		{
			// Only the None status sets an icon; every other status leaves it unchanged.
			switch (status) {
				case NodeStatus.None:
					ImageIndex = (int)Images.NodeProgramDataTypes_Tool;
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
