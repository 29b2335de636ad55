/*
 * Validates user-entered names and lists of names. Check runs the per-type rules in InternalCheck
 * and turns the resulting error code into a resource message, where an empty string means the
 * input passed. CheckDuplicateName and CheckName scan lists pairwise for clashes. The character
 * tests lower-case the text first and accept only ASCII digits and letters, plus an underscore or
 * a blank in two of them.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Pairs a name with a label for its kind, such as "Path", "Group" or "Tool Data", which
    /// CheckDuplicateName compares against.
    /// </summary>
    public struct NameType
    {
        public string Type;
        public string Name;

        /// <summary>
        /// Arguments come name first, type second, the reverse of the field order.
        /// </summary>
        public NameType(string name, string type)
        {
            Type = type;
            Name = name;
        }
    }

    public class RASyntaxChecker
    {
        private static string[] _rapidKeyword = new string[] { "Test" };

        /// <summary>
        /// Compares every ordered pair of distinct entries and returns the message for the first
        /// clash found, or an empty string when there is none or the list is empty. A "Path" or
        /// "Group" entry clashes with any other entry whose name starts with its own name, ignoring
        /// case, so "Path_1" against "path_10" fails. Other pairs clash on case-insensitively equal
        /// names unless both are "Tool Data".
        /// </summary>
        public static string CheckDuplicateName(List<NameType> nameList)
        {
            if (nameList.Count == 0)
            {
                return string.Empty;
            }

            for (int first = 0; first < nameList.Count; first++)
            {
                NameType item1 = nameList[first];
                for (int second = 0; second < nameList.Count; second++)
                {
                    if (first == second)
                        continue;

                    NameType item2 = nameList[second];
                    if (item1.Type == "Path" || item1.Type == "Group")
                    {
                        if (item2.Name.ToLower().StartsWith(item1.Name.ToLower()))
                        {
                            return "The name of " + item2.Type + " should not be start with \"Path_\" or \"Group_\"";
                        }
                    }
                    else if (item1.Type != "Tool Data" || item2.Type != "Tool Data")
                    {
                        if (item1.Name.ToLower() == item2.Name.ToLower())
                        {
                            return "The name of " + item1.Type + " \"" + item1.Name + "\" is duplicated with "
                                + item2.Type + " \"" + item2.Name + "\".";
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns an empty string for valid input, otherwise the localized text for the error
        /// code; message stays empty for any code not listed below.
        /// </summary>
        public static string Check(InputType inputtype, string inputtext)
        {
            InputErrorType error = InternalCheck(inputtype, inputtext);
            if (error == InputErrorType.OK)
            {
                return string.Empty;
            }

            string message = string.Empty;
            switch (error)
            {
                case InputErrorType.FormatError:
                    message = DRAVEVIO.Robotics.Process.App.Resources.TXT_INVALIDINPUTERROR_FORMATERROR;
                    break;
                case InputErrorType.InvalidCharacter1:
                    message = DRAVEVIO.Robotics.Process.App.Resources.TXT_INVALIDINPUTERROR_INVALIDCHAR;
                    break;
                case InputErrorType.InvalidCharecter2:
                    message = DRAVEVIO.Robotics.Process.App.Resources.TXT_INVALIDINPUTERROR_INVALIDCHAR1;
                    break;
                case InputErrorType.LengthTooLong:
                    message = DRAVEVIO.Robotics.Process.App.Resources.TXT_INVALIDINPUTERROR_TOOLONG;
                    break;
                case InputErrorType.EmptyString:
                    message = DRAVEVIO.Robotics.Process.App.Resources.TXT_INVALIDINPUTERROR_EMPTYSTRING;
                    break;
                case InputErrorType.UnknownError:
                    message = DRAVEVIO.Robotics.Process.App.Resources.TXT_INVALIDINPUTERROR_UNKNOWN;
                    break;
                case InputErrorType.InvalidRapidName:
                    message = DRAVEVIO.Robotics.Process.App.Resources.TXT_INVALIDINPUTERROR_INVALID_RAPID_NAME;
                    break;
            }
            return message;
        }

        /// <summary>
        /// Maximum lengths per input type; types not listed get 99999, which in effect means no
        /// limit.
        /// </summary>
        public static int GetPermittedInputLength(InputType type)
        {
            switch (type)
            {
                case InputType.GripperName:
                case InputType.MouldName:
                case InputType.PositionName:
                case InputType.PathName:
                case InputType.CycleName:
                case InputType.ProgramName:
                    return 16;
                case InputType.ProgramDescription:
                    return 80;
                case InputType.StationName:
                case InputType.ToolName:
                    return 8;
                default:
                    return 99999;
            }
        }

        private static bool _isValidRapidName(string input)
        {
            return RsTask.IsValidRapidName(input);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins. For station, tool, mould and
        /// program names the order is: blank, then characters outside digits, letters and '_', then
        /// a leading digit or '_', then length over 32, then the RAPID name rule. So "1ab" gives
        /// FormatError and "a b" gives InvalidCharacter1.
        /// </summary>
        private static InputErrorType InternalCheck(InputType type, string input)
        {
            if (type == InputType.StationName || type == InputType.ToolName
                || type == InputType.MouldName || type == InputType.ProgramName)
            {
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;
                if (!IsDigitAlphabetAnd_(input))
                    return InputErrorType.InvalidCharacter1;
                // && binds before ||, so this reads (digit and not above '9') or underscore. The
                // input is non-empty here because the blank check has already returned.
                if (Char.IsDigit(input[0]) && input[0] <= '9' || input[0] == '_')
                    return InputErrorType.FormatError;
                if (input.Length > 32)
                    return InputErrorType.LengthTooLong;
                if (!_isValidRapidName(input))
                    return InputErrorType.InvalidRapidName;
                return InputErrorType.OK;
            }

            // There is no blank check here: an empty string passes the character loop and is
            // accepted.
            if (type == InputType.GripperName || type == InputType.PositionName)
            {
                return IsDigitAlphabetAnd_(input) ? InputErrorType.OK : InputErrorType.InvalidCharacter1;
            }

            if (type == InputType.PathName)
            {
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;
                return IsDigitAlphabetAnd_(input) ? InputErrorType.OK : InputErrorType.InvalidCharacter1;
            }

            if (type == InputType.ProgramDescription)
            {
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;
                return (input.Length > 80) ? InputErrorType.LengthTooLong : InputErrorType.OK;
            }

            // Cycle names may contain spaces, so "Cycle 1" is OK while "Cycle_1" gives
            // InvalidCharecter2.
            if (type == InputType.CycleName)
            {
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;
                return IsDigitAlphabetAndBlank(input) ? InputErrorType.OK : InputErrorType.InvalidCharecter2;
            }

            // Free text is never checked; any type not handled above falls through to
            // UnknownError.
            if (type == InputType.GeneralString)
            {
                return InputErrorType.OK;
            }

            return InputErrorType.UnknownError;
        }

        private static bool IsDigitOrLowerLetter(char c)
        {
            return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z');
        }

        private static bool IsDigitAndAlphabet(string str)
        {
            foreach (char c in str.ToLower())
            {
                if (!IsDigitOrLowerLetter(c))
                    return false;
            }
            return true;
        }

        private static bool IsDigitAlphabetAnd_(string str)
        {
            foreach (char c in str.ToLower())
            {
                if (!IsDigitOrLowerLetter(c) && c != '_')
                    return false;
            }
            return true;
        }

        private static bool IsDigitAlphabetAndBlank(string str)
        {
            foreach (char c in str.ToLower())
            {
                if (!IsDigitOrLowerLetter(c) && c != ' ')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Compares each pair once with ordinal, case-sensitive equality and returns false on the
        /// first duplicate; lists with zero or one entry return true.
        /// </summary>
        public static bool CheckName(List<string> list)
        {
            for (int first = 0; first < list.Count - 1; first++)
            {
                for (int second = first + 1; second < list.Count; second++)
                {
                    if (string.Equals(list[first], list[second]))
                        return false;
                }
            }
            return true;
        }
    }
}
