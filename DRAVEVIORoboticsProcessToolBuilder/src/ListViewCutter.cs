/*
 * List view whose fifth column is edited with a drop-down of mounting frames. Choosing a frame
 * writes the matching mounting info into the cutter at the selected row's index in the shared
 * cutter library.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    internal class ListViewCutter : EditableListView
    {
        private readonly ComboBox _cobFrames;

        public System.Collections.Generic.List<MountingInfor> MountingTools { get; set; }

        public ListViewCutter()
        {
            _cobFrames = new ComboBox();
            _cobFrames.DropDownStyle = ComboBoxStyle.DropDownList;
            Controls.Add(_cobFrames);
            SetEditControlOfColumn(_cobFrames, 4);
            _cobFrames.SelectedIndexChanged += new System.EventHandler(_cobFrame_SelectedIndexChanged);
        }

        private void _cobFrame_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var Infor = (sender as ComboBox).Text;
            var frameIndex = (sender as ComboBox).SelectedIndex;
            // A negative index means no frame is selected, so nothing is changed.
            if (frameIndex < 0)
                return;
            var index = SelectedItems[0].Index;

            // Update cutter mounting info
            CutterLib.Instance.CutterList[index].MountInfo = MountingTools[frameIndex];
        }

        public void RefillComboFrame(System.Collections.Generic.List<MountingInfor> list)
        {
            // Combo items are added in list order, so a combo index maps straight to an entry in
            // MountingTools.
            MountingTools = list;
            _cobFrames.Items.Clear();
            foreach (MountingInfor mt in list)
            {
                _cobFrames.Items.Add(mt.Infor);
            }
        }
    }
}
