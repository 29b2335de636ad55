// Stand-in for the host program's SDK: RAPID loaddata (mass in kg, centre of gravity in metres, axes of moment, inertia).
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsLoadData : RsDataDeclaration
    {
        public RsLoadData()
        {
            Aom = new Quaternion(1, 0, 0, 0);
        }

        public double Mass { get; set; }

        public Vector3 Cog { get; set; }

        public Quaternion Aom { get; set; }

        public Vector3 Inertia { get; set; }

        internal override string RapidType
        {
            get { return "loaddata"; }
        }
    }
}
