// Stand-in for the host program's SDK: the RAPID tooldata record [robhold,tframe,tload].
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public struct ToolData
    {
        public bool Robhold { get; set; }

        public Pose Tframe { get; set; }

        public LoadData Tload { get; set; }

        internal static ToolData From(object node)
        {
            var items = RapidValue.Items(node, 3);
            return new ToolData { Robhold = RapidValue.Bool(items[0]), Tframe = Pose.From(items[1]), Tload = LoadData.From(items[2]) };
        }

        public override string ToString()
        {
            return "[" + RapidValue.Format(Robhold) + "," + Tframe + "," + Tload + "]";
        }
    }
}
