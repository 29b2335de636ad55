using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;

namespace DRAVEVIO.Robotics.MachiningPlus
{
    /// <summary>
    /// The machining add-in's browser tree: its nodes carry the CAM objects in Tag.
    /// </summary>
    public class ONT : TreeView
    {
        private static ONT _instance;

        public static ONT Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new ONT();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Shows each node's object status: unsynchronized objects in red.
        /// </summary>
        public void UpdateStatus()
        {
            UpdateStatus(Nodes);
        }

        private static void UpdateStatus(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                CAMObject obj = node.Tag as CAMObject;
                if (obj != null)
                {
                    node.ForeColor = obj.Status == CAMStatus.Unsynchronized ? Color.Red : SystemColors.WindowText;
                }
                UpdateStatus(node.Nodes);
            }
        }
    }
}
