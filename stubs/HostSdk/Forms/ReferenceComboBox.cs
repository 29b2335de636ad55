// Stand-in for the host program's SDK: a drop-down choosing the reference coordinate system.
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class ReferenceComboBox : ComboBox
    {
        public ReferenceComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.Add(new WorldRefCoordSys());
            Items.Add(new LocalRefCoordSys());
            Items.Add(new ParentRefCoordSys());
            Items.Add(new UcsRefCoordSys());
            SelectedIndex = 0;
            RefCoordSys.Current = (RefCoordSysItem)Items[0];
        }

        // Follows the selected entry.
        public RefCoordSys RefCoordSys { get; } = new RefCoordSys();

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            RefCoordSys.Current = SelectedItem as RefCoordSysItem;
            base.OnSelectedIndexChanged(e);
        }
    }
}
