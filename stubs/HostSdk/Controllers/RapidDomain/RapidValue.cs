// Stand-in for the host program's SDK: reads and writes RAPID value text ("[1,[2,3],TRUE,\"s\"]").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    internal static class RapidValue
    {
        /// An aggregate becomes a List<object>, anything else its trimmed text.
        public static object Parse(string text)
        {
            int position = 0;
            return ParseNode(text, ref position);
        }

        public static List<object> Items(object node, int count)
        {
            var items = node as List<object>;
            if (items == null || items.Count != count)
            {
                throw new FormatException("Expected an aggregate of " + count + " components.");
            }
            return items;
        }

        public static double Number(object node)
        {
            return double.Parse((string)node, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static bool Bool(object node)
        {
            return bool.Parse((string)node);
        }

        public static string Text(object node)
        {
            return ((string)node).Trim('"');
        }

        public static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static string Format(bool value)
        {
            return value ? "TRUE" : "FALSE";
        }

        private static object ParseNode(string text, ref int position)
        {
            SkipSpace(text, ref position);
            if (position < text.Length && text[position] == '[')
            {
                position++;
                var items = new List<object>();
                while (true)
                {
                    items.Add(ParseNode(text, ref position));
                    SkipSpace(text, ref position);
                    if (position >= text.Length)
                    {
                        throw new FormatException("Missing ']' in " + text);
                    }
                    char c = text[position++];
                    if (c == ']')
                    {
                        return items;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("Unexpected '" + c + "' in " + text);
                    }
                }
            }
            var atom = new StringBuilder();
            bool inString = false;
            while (position < text.Length && (inString || (text[position] != ',' && text[position] != ']')))
            {
                if (text[position] == '"')
                {
                    inString = !inString;
                }
                atom.Append(text[position++]);
            }
            return atom.ToString().Trim();
        }

        private static void SkipSpace(string text, ref int position)
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
            {
                position++;
            }
        }
    }
}
