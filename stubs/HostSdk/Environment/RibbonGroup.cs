// Stand-in for the host program's SDK: a group of commands on a ribbon tab.
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class RibbonGroup
    {
        public RibbonGroup(string id, string caption)
        {
            Id = id;
            Caption = caption;
            Controls = new CommandBarControlCollection(this);
        }

        public string Id { get; }

        public string Caption { get; set; }

        public Image Image { get; set; }

        public CommandBarControlCollection Controls { get; }
    }
}
