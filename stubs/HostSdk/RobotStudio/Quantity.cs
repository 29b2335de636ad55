// Stand-in for the host program's SDK: a physical quantity (length, angle) with the unit the host displays it in.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public class Quantity
    {
        private static readonly Quantity _length = new Quantity(new MeasuringUnit("mm", 1000.0));
        private static readonly Quantity _angle = new Quantity(new MeasuringUnit("deg", 180.0 / System.Math.PI));

        private Quantity(MeasuringUnit activeUnit)
        {
            ActiveMeasuringUnit = activeUnit;
        }

        // Shown in millimetres (SI: metres).
        public static Quantity Length
        {
            get { return _length; }
        }

        // Shown in degrees (SI: radians).
        public static Quantity Angle
        {
            get { return _angle; }
        }

        public MeasuringUnit ActiveMeasuringUnit { get; private set; }
    }
}
