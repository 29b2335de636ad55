/*
 * Extracts every number from a free-form text line and returns them as doubles in order of
 * appearance. Parse splits the line into runs of digits, dots and minus signs. It keeps the runs
 * IsValidDataString accepts and converts them with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public class DoubleStringParser
    {
        public static double[] Parse(string line)
        {
            List<string> values = new List<string>();

            string part = "";

            // Any character other than a digit, '.' or '-' ends the current run. For example,
            // "X12.5 Y-3,4" yields the runs "12.5", "-3" and "4", giving [12.5, -3, 4].
            foreach (char c in line)
            {
                if (IsDigitDot(c))
                {
                    part += c;
                }
                else
                {
                    if (IsValidDataString(part))
                    {
                        values.Add(part);
                    }
                    part = "";
                }
            }

            // Flushes the run that reaches the end of the line, since no separator closed it.
            if (IsValidDataString(part))
            {
                values.Add(part);
            }

            double[] results = new double[values.Count];
            for (int i = 0; i < values.Count; i++)
            {
                // Parses with the invariant culture, so the dot is always treated as the decimal separator.
                results[i] = System.Convert.ToDouble(values[i], CultureInfo.InvariantCulture);
            }
            return results;
        }


        private static bool IsValidDataString(string part)
        {
            // Runs that fail the invariant-culture parse are dropped whole, not split: "1-2" or
            // "1.2.3" contributes no value.
            if (part.Length == 0 || part == "-" || part == "-." || part==".-" || part.EndsWith("-"))
            {
                return false;
            }

            double parsed;
            return double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed);
        }


        private static bool IsDigitDot(char c)
        {
            if (c >= '0' && c <= '9')
            {
                return true;
            }
            if (c == '.')
            {
                return true;
            }
            //support "-"
            if (c == '-')
            {
                return true;
            }
            return false;
        }

    }
}
