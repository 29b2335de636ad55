// Stand-in for the host program's SDK: the RAPID wobjdata record [robhold,ufprog,ufmec,uframe,oframe].
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public struct WobjData
    {
        public bool Robhold { get; set; }

        public bool Ufprog { get; set; }

        public string Ufmec { get; set; }

        public Pose Uframe { get; set; }

        public Pose Oframe { get; set; }

        internal static WobjData From(object node)
        {
            var items = RapidValue.Items(node, 5);
            return new WobjData
            {
                Robhold = RapidValue.Bool(items[0]),
                Ufprog = RapidValue.Bool(items[1]),
                Ufmec = RapidValue.Text(items[2]),
                Uframe = Pose.From(items[3]),
                Oframe = Pose.From(items[4])
            };
        }

        public override string ToString()
        {
            return "[" + RapidValue.Format(Robhold) + "," + RapidValue.Format(Ufprog) + ",\"" + Ufmec + "\"," + Uframe + "," + Oframe + "]";
        }
    }
}
