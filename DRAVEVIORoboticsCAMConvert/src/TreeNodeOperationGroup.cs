/*
 * Represents one machining operation as a node in the CAM browser tree, labelled with its name and
 * a solved/total point count. Its robot path and tool path children are driven by passing their
 * full type names to the traversal helpers, which show or hide their previews. Selecting the node
 * refreshes the path editor when that editor is active. The context menu shows the tool path,
 * opens the path editor or deletes the operation. Deleting the last remaining operation removes
 * the whole program group through the parent node instead.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using static DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.App; 
using DRAVEVIO.Robotics.AppFx;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class TreeNodeOperationGroup : TreeNodeCAM
	{
		#region constructors
		public TreeNodeOperationGroup(int imageIndex, ProgramGroup programGroup, Operation operation)
			: base(operation.Name, imageIndex, programGroup, operation)
		{
			// The label is set from the counts at construction time; later changes to target or
			// solve counts show only when UpdateNameAndText is called again.
			UpdateNameAndText();
		}
		#endregion
		
		/// <summary>
		/// Reports the visibility of the first robot path child found; false when the node has no
		/// such child.
		/// </summary>
		public bool IsRobotPathPreviewVisible
		{
			get {
				foreach (TreeNodeCAM node in Nodes)
				{
					if (node is TreeNodeOperationRobotpath)
					{
						return (node as TreeNodeOperationRobotpath).IsPreviewVisible;
					}
				}
				return false;
			}
		}
		
		#region methods
		public void UpdateNameAndText()
		{
			int pointAmount = 0;
			// The point total prefers the robot targets; the tool path count is used only while
			// there are no robot targets.
			if (_Opera.theOperationData.RobotTargets.Count > 0)
			{
				pointAmount = _Opera.theOperationData.RobotTargets.Count;
			}
			else
			{
				pointAmount = _Opera.theOperationData.ToolPath.Count;
			}
			int solvedAmount = _Opera.CountSolvedTargetNumber();
			// The placeholders are reordered so the solved count comes first: an operation named
			// Op1 with 40 robot targets, 12 of them solved, gets the label Op1 (12/40 followed by
			// the points text).
			this.Name = string.Format("{0} ({3}/{1} {2})", _Opera.Name, pointAmount, DRAVEVIO.Robotics.Process.App.Resources.TXT_POINTS, solvedAmount);
			// Name and Text are kept identical, so the tree shows the same string used as the node
			// name.
			this.Text = this.Name;
		}
		public override void Action()
		{
			// Children are matched by this full type name string, so renaming or moving the robot
			// path node class requires changing this string too.
			this.TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
		}
		public override void Selection()
		{
			// The path editor is refreshed only if it is already active; selecting the node never
			// opens it.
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
			this.TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
			// Besides passing focus loss to the robot path children, this also removes the point
			// cloud held by GraphicDraw.
			GraphicDraw.Instance.DeletePointCloud();
		}
		
		protected override void CreatePopup()
		{
			// Three entries are added, for showing the tool path, editing the path and deleting,
			// each wired to a handler below.
			CommandBarButton button = AddPopupButton("BtnToolPath", DRAVEVIO.Robotics.Process.App.Resources.BTN_SHOWTOOLPATH_CAP, ppImages.treenode_toolpath_16);
			button.ExecuteCommand += new ExecuteCommandEventHandler(butShowtoolpath_ExecuteCommand);
			CommandBarButton button3 = AddPopupButton("PopPathEditor", DRAVEVIO.Robotics.Process.App.Resources.CONTEXT_MENU_EDIT_PATH, ppImages.treenode_toolpath_16);
			button3.ExecuteCommand += new ExecuteCommandEventHandler(butPathEditor_ExecuteCommand);
			CommandBarButton button2 = AddPopupButton("BtnDeleteCurrentOperation", DRAVEVIO.Robotics.Process.App.Resources.Delete, ppImages.treenode_toolpath_16);
			button2.ExecuteCommand += new ExecuteCommandEventHandler(butDeleteoperation_ExecuteCommand);
		}
		/// <summary>
		/// Opens the editor only when this node is the selected one and its operation still belongs
		/// to a program group.
		/// </summary>
		private void butPathEditor_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			if (MainClass.Browser.GetSelectedNode() as TreeNodeOperationGroup == this) // for right-click
			{
				if (_Opera != null && _Opera.Parent != null) 
					CAMConvertMainDatas.Instance.RobotGroupRoot.ShowPathEditor(_Opera.Parent, _Opera);
			}
		}
		private void butShowtoolpath_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			if (MainClass.Browser.GetSelectedNode() as TreeNodeOperationGroup == this) // for right-click
			{
				// Robot path previews are hidden before the tool path preview is shown, so the two
				// are not displayed together.
				this.TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
				this.TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
			}
		}
		/// <summary>
		/// Lets a keyboard shortcut reuse the delete logic; the handler ignores sender and event
		/// arguments, so nulls are passed, but this node must still be the selected one.
		/// </summary>
		public void butDeleteoperation_KeyCommand()
		{
			this.butDeleteoperation_ExecuteCommand(null, null);
		}
		private void butDeleteoperation_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{

			if (MainClass.Browser.GetSelectedNode() as TreeNodeOperationGroup ==this) // for right-click
			{
				// With more than one operation, only this one is removed; with exactly one, the
				// whole program group goes instead; with zero, nothing happens.
				if (_Opera.Parent.Operationlist.Count > 1)
				{
					if (System.Windows.Forms.MessageBox.Show(
						DRAVEVIO.Robotics.Process.App.Resources.AreYouSureYouWantToDeleteTheSelectedItems, MainClass.App.DisplayName,
						System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None,
						System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
					{
						_ProgGoup.SimulationClear(); // Clear before deleting, otherwise the Sync activity won't stop.
						// The node's own teardown runs before the operation data and the operation
						// are removed, and the tree node itself is deleted last.
						this.Clear();
						_ProgGoup.programdata.DeleteCurrent_OperationData(_Opera.theOperationData);
						_ProgGoup.DeleteCurrent_Operation(_Opera);
						MainClass.Browser._tree_deleteNode(this);
					}
				}
				else if (this._Opera.Parent.Operationlist.Count == 1)
				{
					if (System.Windows.Forms.MessageBox.Show(
						DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_CONFIRM_LAST_OPERATION_DELETE, MainClass.App.DisplayName,
						System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None,
						System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
					{
						// Deleting the last operation is handed to the parent program group node,
						// which deletes the group as a whole.
						TreeNodeProgramGroup tpg = this.Parent as TreeNodeProgramGroup;
						tpg.ProgramGroup_Delete();						
					}
				}
			}
		}
		#endregion
	}
}
