using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.Calibration
{

    /// <summary>
    /// Node associated to workobj nodes in the calibration tree node list.
    /// </summary>
    public class TreeNodeCalibWobj : TreeNodeCalib
    {

        /// <summary>
        /// Associated work object.
        /// </summary>
        public RsWorkObject WorkObj { get; set; }

        /// <summary>
        /// The node text is taken from the work object's name; wobj must not be null.
        /// </summary>
        public TreeNodeCalibWobj(RsWorkObject wobj) : base(wobj.Name)
        {
            ImageIndex = (int)NodeImageIndex.WorkObject;
            SelectedImageIndex = ImageIndex;
            WorkObj = wobj;
            // The Delete button is shown, but the handler below does nothing.
            AddPopupButton("CalibrationDeleteWobj", "Delete", null, DeleteWobj);
        }

        private void DeleteWobj(object sender, ExecuteCommandEventArgs e)
        {
        }


        public void UpdateTreeNode()
        {
        }
    }
}
