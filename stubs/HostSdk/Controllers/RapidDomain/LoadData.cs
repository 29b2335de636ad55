// Stand-in for the host program's SDK: the RAPID loaddata record [mass,cog,aom,ix,iy,iz].
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public struct LoadData
    {
        public double Mass { get; set; }

        public Pos Cog { get; set; }

        public Orient Aom { get; set; }

        public double Ix { get; set; }

        public double Iy { get; set; }

        public double Iz { get; set; }

        internal static LoadData From(object node)
        {
            var items = RapidValue.Items(node, 6);
            return new LoadData
            {
                Mass = RapidValue.Number(items[0]),
                Cog = Pos.From(items[1]),
                Aom = Orient.From(items[2]),
                Ix = RapidValue.Number(items[3]),
                Iy = RapidValue.Number(items[4]),
                Iz = RapidValue.Number(items[5])
            };
        }

        public override string ToString()
        {
            return "[" + RapidValue.Format(Mass) + "," + Cog + "," + Aom + "," + RapidValue.Format(Ix) + ","
                + RapidValue.Format(Iy) + "," + RapidValue.Format(Iz) + "]";
        }
    }
}
