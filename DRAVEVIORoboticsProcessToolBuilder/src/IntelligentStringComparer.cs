/*
 * Provides a natural sort order for names that mix letters and numbers, so "Tool2" sorts before
 * "Tool10". IntelligentStringComparer plugs the static comparison into IComparer<string>. Each
 * name is split into alternating runs of digit-or-dot characters and other characters, runs are
 * compared pairwise, and overall length decides when all shared runs are equal. StringIncrement
 * reuses the same splitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public class IntelligentStringComparer : IComparer<string>
    {
        public int Compare(string r1, string r2)
        {
            return StringNumberComparer.CompareLetterNumberString(r1, r2);
        }
    }



    class StringNumberComparer
    {


        //Compare two strings which consist of letters and numbers.
        public static int CompareLetterNumberString(string name1, string name2)
        {
            // Both names must be non-null because Length is read directly; an empty name sorts
            // before any non-empty one.
            int len1 = name1.Length;
            int len2 = name2.Length;

            if (len1 > 0 && len2 == 0)
            {
                return 1;
            }
            else if (len1 == 0 && len2 == 0)
            {
                return 0;
            }
            else if (len1 == 0 && len2 > 0)
            {
                return -1;
            }

            List<string> pars1 = parseLetterNumberString(name1);
            List<string> pars2 = parseLetterNumberString(name2);

            int minLen = (pars1.Count < pars2.Count ? pars1.Count : pars2.Count);

            for (int i = 0; i < minLen; i++)
            {
                string s1 = pars1[i];
                string s2 = pars2[i];
                int compare2 = CompareTwoStrings(s1, s2);
                if (compare2 != 0)
                {
                    return compare2;
                }
            }

            // All shared runs matched, so the longer original string sorts later. "Tool1" comes
            // before "Tool1_a", and "Tool01" comes after "Tool1" because 01 and 1 compare equal as
            // numbers.
            if (len1 == len2)
            {
                return 0;
            }
            else if (len1 > len2)
            {
                return 1;
            }
            else
            {
                return -1;
            }

        }


        private static int CompareTwoStrings(string s1, string s2)
        {
            bool isDigit = IsDigit(s1[0]);
            if (isDigit)
            {
                double d1 = 0, d2 = 0;
                try
                {
                    d1 = Convert.ToDouble(s1);
                    d2 = Convert.ToDouble(s2);
                    if (d1 < d2)
                    {
                        return -1;
                    }
                    else if (d1 == d2)
                    {
                        return 0;
                    }
                    else if (d1 > d2)
                    {
                        return +1;
                    }
                }
                catch
                {
                    //not convert
                }
            }

            return String.Compare(s1, s2);
        }


        public static List<string> parseLetterNumberString(string s)
        {
            List<string> result = new List<string>();

            // Each pass removes one run: "Tool10_2" becomes ["Tool", "10", "_", "2"].
            while (s.Length > 0)
            {
                int end = GetOnePart(s);
                string part = s.Substring(0, end);

                string remainning = s.Substring(end);
                result.Add(part);
                s = remainning;
            }

            return result;
        }




        private static int GetOnePart(string s)
        {
            int len = s.Length;
            if (len > 0)
            {
                int i = 0;

                char c = s[0];

                // The first character always matches its own class, so the returned length is at
                // least 1 for non-empty input and the caller's loop always advances.
                if (IsDigit(c))
                {
                    while (i < len && IsDigit(s[i]))
                    {
                        i++;
                    }
                }
                else
                {
                    while (i < len && (IsDigit(s[i]) == false))
                    {
                        i++;
                    }
                }

                return i;
            }
            else
            {
                return 0;
            }
        }




        private static bool IsDigit(char c)
        {
            // Dots count as digits here, so "1.5" stays a single numeric run.
            if (c >= '0' && c <= '9')
            {
                return true;
            }
            if (c == '.')
            {
                return true;
            }
            return false;
        }



    }
}
