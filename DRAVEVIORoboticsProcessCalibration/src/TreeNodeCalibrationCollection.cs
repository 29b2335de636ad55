using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.UIControls;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Calibration
{

    /// <summary>
    /// Node associated to the list of calibration in a project. Create 
    /// calibration buttons are added to this node.
    /// </summary>
    public class TreeNodeCalibrationCollection : TreeNodeCalib
    {
        /// <summary>
        /// Required to be able to pass information to the edit dialog.
        /// </summary>
        public CCCalibrationCollection CalibrationCollection { get; set; }

        public TreeNodeCalibrationCollection(string name) : base(name)
        {

            ImageIndex = (int)NodeImageIndex.Calibrations;
            // Same icon whether or not the node is selected.
            SelectedImageIndex = ImageIndex;
            AddPopupButton("BtnCalibrationRobotHoldTool", "Create Calibration (Robot Hold Tool)", null, CreateCalibration_ExecuteCommand);
            AddPopupButton("BtnCalibrationRobotHoldWobj", "Create Calibration (Robot Hold Wobj)", null, CreateCalibrationRobotHoldWobj_ExecuteCommand);
        }

        private void CreateCalibration_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // The id names the tool window, so each of the two create commands opens its own
            // window; false selects the robot-hold-tool case.
            ToolWindowManager.Add("CalibrationCreateEditorIdRobotHoldTool", "Create Calibration (RobotHold Tool)", new CreateCalibEditor(CalibrationCollection, false), DockStyle.Left, CCCalibrationCollection.AddInId);
        }

        private void CreateCalibrationRobotHoldWobj_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // true selects the robot-hold-wobj case, the only difference from the tool command
            // besides the window id and title.
            ToolWindowManager.Add("CalibrationCreateEditorIdRobotHoldWobj", "Create Calibration (RobotHold Wobj)", new CreateCalibEditor(CalibrationCollection, true), DockStyle.Left, CCCalibrationCollection.AddInId);
        }



        /// <summary>
        /// Create node for calibration list.
        /// </summary>
        public static TreeNodeCalibrationCollection Create(CCCalibrationCollection calibrationCollection)
        {
            TreeNodeCalibrationCollection result = new TreeNodeCalibrationCollection("Calibrations");
            // Set before the child nodes are built so the popup commands pass this collection to
            // the editor.
            result.CalibrationCollection = calibrationCollection;

            // One child node per calibration, in the collection's order; an empty collection gives
            // a node with no children.
            foreach (CCCalibration obj in calibrationCollection.Calibrations)
            {
                TreeNodeCalibration node = TreeNodeCalibration.Create(obj);
                result.Nodes.Add(node);
            }

            return result;
        }

    }
}
