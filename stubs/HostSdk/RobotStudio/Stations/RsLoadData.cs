// Stand-in for the host program's SDK: RAPID loaddata (mass in kg, centre of gravity in metres, axes of moment, inertia).
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsLoadData : RsDataDeclaration
    {
        public RsLoadData()
            : this(0, Vector3.ZeroVector, new Quaternion(1, 0, 0, 0), Vector3.ZeroVector)
        {
        }

        public RsLoadData(double mass, Vector3 cog, Quaternion aom, Vector3 inertia)
        {
            Mass = mass;
            Cog = cog;
            Aom = aom;
            Inertia = inertia;
        }

        public double Mass { get; set; }

        public Vector3 Cog { get; set; }

        public Quaternion Aom { get; set; }

        public Vector3 Inertia { get; set; }

        internal override void CopyDataTo(RsDataDeclaration copy)
        {
            RsLoadData l = (RsLoadData)copy;
            l.Mass = Mass;
            l.Cog = Cog;
            l.Aom = Aom;
            l.Inertia = Inertia;
        }

        internal override string RapidType
        {
            get { return "loaddata"; }
        }
    }
}
