// Stand-in for the host program's SDK: the RAPID pos record [x,y,z].
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public struct Pos
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        internal static Pos From(object node)
        {
            var items = RapidValue.Items(node, 3);
            return new Pos { X = RapidValue.Number(items[0]), Y = RapidValue.Number(items[1]), Z = RapidValue.Number(items[2]) };
        }

        public override string ToString()
        {
            return "[" + RapidValue.Format(X) + "," + RapidValue.Format(Y) + "," + RapidValue.Format(Z) + "]";
        }
    }
}
