// Stand-in for the host program's SDK: the RAPID orient record [q1,q2,q3,q4].
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public struct Orient
    {
        public double Q1 { get; set; }

        public double Q2 { get; set; }

        public double Q3 { get; set; }

        public double Q4 { get; set; }

        internal static Orient From(object node)
        {
            var items = RapidValue.Items(node, 4);
            return new Orient
            {
                Q1 = RapidValue.Number(items[0]),
                Q2 = RapidValue.Number(items[1]),
                Q3 = RapidValue.Number(items[2]),
                Q4 = RapidValue.Number(items[3])
            };
        }

        public override string ToString()
        {
            return "[" + RapidValue.Format(Q1) + "," + RapidValue.Format(Q2) + "," + RapidValue.Format(Q3) + "," + RapidValue.Format(Q4) + "]";
        }
    }
}
