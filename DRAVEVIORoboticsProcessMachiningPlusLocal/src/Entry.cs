/*
 * Adds a local-feature group to an existing ribbon tab. When its popup or button is clicked, it
 * opens a docked tool window that edits the curves of the geometry group selected in the tree.
 * Entry's constructor builds the ribbon through the single RibbonMenu instance, and both commands
 * reach one handler that dispatches on the command id.
 */
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.MachiningPlus;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.MachiningPlusLocal
{
	public class Entry
	{
		public Entry()
		{
			RibbonMenu.Instance.ConstructRibbon();
		}
	}

	public class RibbonMenu : RibbonMenuBase
	{
		public const string BTN_SPECIFY_CURVES_START = "BtnSpecifyCurvesStart";
		public const string GROUP_LOCAL_RA_FEATURE = "RibbonGroupLocalRAFeature";
		public const string POP_LOCAL_GEOMETRY = "PopLocalGeometry";

		private static RibbonMenu _ribbonMenu;
		/// <summary>
		/// Id of the tab that receives the group; the same id is passed to ToolWindowManager.Add
		/// when the window opens.
		/// </summary>
		private string _targetRibbonTab = "ADDIN_MACHINING_PLUS_ID";

		private RibbonMenu() { }

		public static RibbonMenu Instance
		{
			get
			{
				if (_ribbonMenu == null)
				{
					_ribbonMenu = new RibbonMenu();
				}
				return _ribbonMenu;
			}
		}

		public void ConstructRibbon()
		{
			// When no tab with this id exists, nothing is added and the method returns without any
			// message.
			if (UIEnvironment.RibbonTabs.Any(item => item.Id == _targetRibbonTab))
			{
				RibbonTab tab_Machining = UIEnvironment.RibbonTabs[_targetRibbonTab];

				RibbonGroup grp_LocalRAFeature = new RibbonGroup(GROUP_LOCAL_RA_FEATURE, Resources.GROUP_LOCAL_RA_FEATURE);
				tab_Machining.Groups.Add(grp_LocalRAFeature);

				CommandBarGalleryPopup pop_local_geometry = AddPopupToRibbonGroup(grp_LocalRAFeature,
					POP_LOCAL_GEOMETRY, Resources.BTN_MODIFY_START_POINT,
					string.Empty,
					ResManager.GetImage("_18_Edit_Geometry_Curve_16_16"),
					ResManager.GetImage("_18_Edit_Geometry_Curve_32_32"),
					btn_ExecuteCommand);

				AddButtonToPopup(pop_local_geometry, BTN_SPECIFY_CURVES_START, Resources.BTN_MODIFY_START_POINT, 
					string.Empty,
					ResManager.GetImage("_18_Edit_Geometry_Curve_16_16"),
					ResManager.GetImage("_18_Edit_Geometry_Curve_32_32"),
					btn_ExecuteCommand);
			}
		}

		private void btn_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			string id = e.Id;
			switch (id)
			{
				case POP_LOCAL_GEOMETRY:
				// The popup and its button both open the editor; any other id is ignored.
				case BTN_SPECIFY_CURVES_START:
					Click_LocalFeature();
					break;
			}
		}

		private void Click_LocalFeature()
		{
			if (ONT.Instance.SelectedNode == null)
				return;
			GeometryGroup geomGrp = ONT.Instance.SelectedNode.Tag as GeometryGroup;

			if (geomGrp == null)
			{
				RALogger.Info(Resources.PleaseSelectGeometry);
				return;
			}

			// Ribbon and tree stay disabled until the control's AfterHideToolWindow turns them
			// back on. The window is registered under BTN_SPECIFY_CURVES_START, which its OK and
			// Cancel buttons use to hide it.
			UIHelper.EnableRibbonAndTree(false);
			UCEditFeatureCurve uc = new UCEditFeatureCurve(geomGrp);
			ToolWindowManager.Add(BTN_SPECIFY_CURVES_START, Resources.BTN_MODIFY_START_POINT, uc, System.Windows.Forms.DockStyle.Right, _targetRibbonTab);

		}
	}
}
