// Stand-in for the host program's SDK: the RAPID pose record [trans,rot].
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public struct Pose
    {
        public Pos Trans { get; set; }

        public Orient Rot { get; set; }

        internal static Pose From(object node)
        {
            var items = RapidValue.Items(node, 2);
            return new Pose { Trans = Pos.From(items[0]), Rot = Orient.From(items[1]) };
        }

        public override string ToString()
        {
            return "[" + Trans + "," + Rot + "]";
        }
    }
}
