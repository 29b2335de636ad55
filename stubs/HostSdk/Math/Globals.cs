// Stand-in for the host program's SDK: angle conversions and tolerant comparison.
using System.Globalization;

namespace DRAVEVIO.Robotics.Math
{
    public static class Globals
    {
        internal const double Epsilon = 1e-6;

        public static double DegToRad(double deg)
        {
            return deg * System.Math.PI / 180.0;
        }

        public static double RadToDeg(double rad)
        {
            return rad * 180.0 / System.Math.PI;
        }

        public static bool AlmostEquals(double a, double b)
        {
            return System.Math.Abs(a - b) <= Epsilon;
        }

        /// Number text for ToString: invariant culture, no exponent, no group separator.
        internal static string Format(double d)
        {
            return d.ToString("0.################", CultureInfo.InvariantCulture);
        }
    }
}
