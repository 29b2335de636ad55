// Stand-in for the host program's SDK: a display unit and its factor from the SI unit.
using System.Globalization;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class MeasuringUnit
    {
        private readonly double _factor;

        internal MeasuringUnit(string symbol, double factorFromSI)
        {
            Symbol = symbol;
            _factor = factorFromSI;
        }

        public string Symbol { get; private set; }

        public double ConvertFromSI(double value)
        {
            return value * _factor;
        }

        public double ConvertToSI(double value)
        {
            return value / _factor;
        }

        // The value in this unit with numDecimals decimals, current culture.
        public string ConvertFromSIToDisplayString(double value, int numDecimals)
        {
            return ConvertFromSI(value).ToString("F" + numDecimals, CultureInfo.CurrentCulture);
        }
    }
}
