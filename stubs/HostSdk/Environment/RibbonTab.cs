// Stand-in for the host program's SDK: a ribbon tab holding groups.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class RibbonTab
    {
        public RibbonTab(string id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        public string Id { get; }

        public string Caption { get; set; }

        public RibbonGroupCollection Groups { get; } = new RibbonGroupCollection();
    }
}
