// Stand-in for the host program's SDK: three boxes editing Euler angles, shown in degrees.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class OrientationControl : NumericTextBoxArray
    {
        private const double DegreesPerRadian = 180.0 / System.Math.PI;

        // The angles in radians.
        public Vector3 Value
        {
            get
            {
                return new Vector3(this[0].Value, this[1].Value, this[2].Value) / DegreesPerRadian;
            }
            set
            {
                SetValues(value.x * DegreesPerRadian, value.y * DegreesPerRadian, value.z * DegreesPerRadian);
            }
        }
    }
}
