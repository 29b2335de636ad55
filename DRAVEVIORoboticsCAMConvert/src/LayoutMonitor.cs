/*
 * Runs an interactive session for placing the robot group's work object. The constructor backs up
 * the work object's frames, disables the main UI and starts a DraggingFrameMonitor on it.
 * UpdateControls builds the layout tool window, opens the joint jog window and refreshes the path
 * preview. Each drag pushes the work object into the layout control and refreshes the preview
 * while ForcePreview is set. The control's CloseDialog ends the session and either writes the
 * results out or restores the saved frames.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.PathEditor;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process;
using UIControls = DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class LayoutMonitor
	{
        const string kToolMechanismJointJog  = "ToolMechanismJointJog";
        DraggingFrameMonitor _dragMonitor;
		/// <summary>
		/// Captured at construction; on reject, the user frame and object frame matrices are
		/// written back from the last two.
		/// </summary>
		Matrix4 _backupwobj, _backupwobjUf, _backupwobjOf;
		UCDesignLayout _ucDesignLayout;
		public bool ForcePreview = false;
        string sToolWindowId = string.Empty;
        LayoutPreviewManager _pManager = new LayoutPreviewManager();

		public LayoutMonitor()
		{
			RsWorkObject objWorkObject = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject;
			_backupwobj = objWorkObject.UserFrame.GlobalMatrix;
			_backupwobjUf = objWorkObject.UserFrame.Matrix;
			_backupwobjOf = objWorkObject.ObjectFrame.Matrix;
 
			// The UI stays disabled until _acceptMonitor_Accept re-enables it when the dialog
			// closes.
			MainClass.EnableUI(false);
			_dragMonitor = new DraggingFrameMonitor();
			// The handler is attached before Start, so modifications that arrive once Start has
			// subscribed are forwarded.
			_dragMonitor.Dragged += new DraggingMonitor.OnDragged(_framedraggingMonitor_Dragged);
			_dragMonitor.MonitoredObject = objWorkObject.Name;
			_dragMonitor.PickerMode = SelectionModes.Component;
			_dragMonitor.Start();

			//强制屏蔽某些路径编辑器的显示
			MainClass.Browser.ForceHidePreviewAllRobotPath();
		}

        public void UpdateControls(CommandBarButton cmd, DockStyle style, string tabId)
        {
            // A repeated call disposes the previous layout control and builds a new one with fresh
            // handlers.
            if (_ucDesignLayout != null) _ucDesignLayout.Dispose();
            _ucDesignLayout = new UCDesignLayout();
            _ucDesignLayout.OkEvent += new EventHandler(_ucDesignLayout_OkEvent);
            _ucDesignLayout.CancelEvent += new EventHandler(_ucDesignLayout_CancelEvent);
            _ucDesignLayout.CloseDialog += _acceptMonitor_Accept;

            RsWorkObject objWorkObject = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject;
            _ucDesignLayout.UpdateControls(objWorkObject);

            UIControls.ToolWindowManager.Add(cmd.Id, cmd.Caption, _ucDesignLayout, style, tabId);
            
            sToolWindowId = cmd.Id;

            // Set before the joint jog command runs, so later drags refresh the preview.
            ForcePreview = true;
            CommandBarButton.FromID(kToolMechanismJointJog).Execute();
            // FindJointJogWindow returns null if no tool window has the joint jog HelpId.
            _ucDesignLayout.JointJogWnd = FindJointJogWindow();
            
            UpdateRobotPathPreview();

        }

        ToolWindow FindJointJogWindow()
        {
            ToolWindow jjw = null;
            foreach (Window wnd in UIEnvironment.Windows)
            {
                if (wnd is ToolWindow && wnd.HelpId == kToolMechanismJointJog)
                {
                    jjw = wnd as ToolWindow;
                    break;
                }
            }
            return jjw;
        }

        void _ucDesignLayout_OkEvent(object sender, EventArgs e)
        {
            // OK and Cancel only hide the tool window; accepting or restoring happens in the
            // CloseDialog handler.
            UIControls.ToolWindowManager.Hide(sToolWindowId);
        }

        void _ucDesignLayout_CancelEvent(object sender, EventArgs e)
        {
            UIControls.ToolWindowManager.Hide(sToolWindowId);
        }

        void _acceptMonitor_Accept(bool bAccept)
		{
            // The preview is cleaned and the monitor stopped first, which also removes the test
            // frame if one was used, before the UI is re-enabled and any data is written.
            _pManager.Clean();
			_dragMonitor.Stop();
			MainClass.EnableUI(true);
			MainClass.Browser.UpdateTree();
			if (bAccept)//回写RobotGroup
			{
				CAMConvertMainDatas.Instance.RobotGroupRoot.ConvertSettingOut();
				CAMConvertMainDatas.Instance.RobotGroupRoot.RobotpathOut();
			}
			else
			{
				//还原RobotGroup
				CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.UserFrame.Matrix = _backupwobjUf;
				CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.ObjectFrame.Matrix = _backupwobjOf;
			}
			//Reset Force Flay
			_ResetForceDrawFlay();
			MainClass.Browser.ForcePreviewAllRobotPath();
		}

		private void _ResetForceDrawFlay()
		{
			RobotGroup m_RobotGroup = CAMConvertMainDatas.Instance.RobotGroupRoot;
			System.Collections.Generic.List<ProgramGroup> programlist = m_RobotGroup.Programlist;
			foreach (ProgramGroup program in programlist)
			{
				System.Collections.Generic.List<Operation> opertionlist = program.Operationlist;
				foreach (Operation operation in opertionlist)
				{
					// Marks every operation's preview as out of date, so a later preview
					// recomputes paths against the changed frame.
					operation.theOperationData.RobotPathPreviewOutofData = true;
				}
			}
		}

        private void UpdateRobotPathPreview()
        {
            _pManager.Update(); 
        }

		private void _framedraggingMonitor_Dragged(ProjectObject obj)
		{
			// ForcePreview is held false while SetWobj runs and restored afterwards, so a refresh,
			// if the flag was set, happens once here.
			bool isForcePreview = this.ForcePreview;
			this.ForcePreview =false;
			_ucDesignLayout.SetWobj(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject);
			this.ForcePreview = isForcePreview;
			if (this.ForcePreview)
            {
                UpdateRobotPathPreview();
			}
		}
	}
}
