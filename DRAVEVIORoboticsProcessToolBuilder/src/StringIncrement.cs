/*
 * Produces the next name in a sequence by incrementing the trailing number of a string split with
 * StringNumberComparer.parseLetterNumberString.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public class StringIncrement
    {
        public static String Inc(String str)
        {
            // str must be non-empty: an empty string yields no parts, and arr[count - 1] would be
            // out of range.
            List<String> arr = StringNumberComparer.parseLetterNumberString(str);
            int count = arr.Count;
            string last = arr[count - 1];

            // A trailing all-digit run is incremented and the parts are rejoined. "Tool9" gives
            // "Tool10", and "Tool009" also gives "Tool10" because leading zeros are lost. A run
            // beyond the Int32 range makes Convert.ToInt32 throw.
            if (IsIntString(last))
            {
                int num = System.Convert.ToInt32(last);
                num++;
                string newstr = "";
                for (int i = 0; i < count - 1; i++)
                {
                    newstr += arr[i];
                }
                newstr += num.ToString();
                return newstr;
            }
            else if (IsPureString(last))
            {
                // A trailing run made only of ASCII letters gets "0" appended, e.g. "Tool" gives
                // "Tool0".
                return str + "0";
            }
            else if (IsDoubleString(last))
            {
                // A trailing run that contains a dot, as in "Tool1.5", is returned unchanged, as
                // is any other ending such as "Tool_".
                return str;
            }

            return str;
        }

        private static bool IsIntString(string s)
        {
            foreach (char c in s)
            {
                if (!IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsDoubleString(string s)
        {
            foreach (char c in s)
            {
                if (c == '.')
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsPureString(string s)
        {
            foreach (char c in s)
            {
                if (!IsLetter(c))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsDigit(char c)
        {
            if (c >= '0' && c <= '9')
            {
                return true;
            }
            return false;
        }

        private static bool IsLetter(char c)
        {
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
            {
                return true;
            }
            return false;
        }
    }
}
