// Stand-in for the host program's SDK: three boxes editing a position, shown in millimetres.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class PositionControl : NumericTextBoxArray
    {
        private const double MillimetresPerMetre = 1000.0;

        // The position in metres.
        public Vector3 Value
        {
            get
            {
                return new Vector3(this[0].Value, this[1].Value, this[2].Value) / MillimetresPerMetre;
            }
            set
            {
                SetValues(value.x * MillimetresPerMetre, value.y * MillimetresPerMetre, value.z * MillimetresPerMetre);
            }
        }

        // The coordinate system the position is given in.
        public RefCoordSys RefCoordSys { get; set; }
    }
}
