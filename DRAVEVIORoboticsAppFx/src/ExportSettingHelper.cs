/*
 * Checks a RapidGenerator's export settings and returns the first problem as a localized warning
 * string. CheckSettings reads the limit kind and value, the output folder, and the module and
 * routine names from generator._ExportSettings. It tests them in a fixed order and returns as soon
 * as one fails, so null means every check passed. The threshold helpers take the limit as text,
 * and m_boxline_Parse turns such text into an int.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.AppFx
{
    public class ExportSettingHelper
    {
        /// <summary>
        /// Returns true only for text that parses as an int strictly above 200; "200", "abc" and an
        /// empty string all give false, because a failed TryParse falls through to the final
        /// return.
        /// </summary>
        public static bool m_boxMaxLine_Check(string maxline)
        {
            int max = 0;

            if (int.TryParse(maxline, out max))
            {
                if (max > 200)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Same test as m_boxMaxLine_Check with a threshold of 10: "11" passes and "10" fails.
        /// </summary>
        public static bool m_boxMaxSize_Check(string maxline)
        {
            int max = 0;

            if (int.TryParse(maxline, out max))
            {
                if (max > 10)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        public static string CheckSettings(RapidGenerator generator)
        {
            string warningMessage = string.Empty;
            // MaxType 0 selects the line-count limit and any other value selects the size limit;
            // for example, MaxType 0 with Max 150 gives "150", which fails the over-200 test and
            // returns the line warning.
            if (generator._ExportSettings.exportUserDefinedAtts.MaxType == 0)
            {
                if (!m_boxMaxLine_Check(generator._ExportSettings.exportUserDefinedAtts.Max.ToString()))
                {
                    warningMessage = DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_MAX_LINE_ERROR;
                    return warningMessage;
                }
            }
            else
            {
                if (!m_boxMaxSize_Check(generator._ExportSettings.exportUserDefinedAtts.Max.ToString()))
                {
                    warningMessage = DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_MAX_SIZE_ERROR;
                    return warningMessage;
                }
            }
            string folderCheck = generator._ExportSettings.exportBaseAtts._fileFord.Replace("\\\\", "\\");
            InputType folderType = InputType.GeneralString;
            // A non-empty result from the checker is its message, which is appended after the
            // folder warning.
            folderCheck = RASyntaxChecker.Check(folderType, generator._ExportSettings.exportBaseAtts._fileFord);
            if (!string.IsNullOrEmpty(folderCheck))
            {
                warningMessage = DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_FOLDER_ERROR + ", " + folderCheck;
                return warningMessage;
            }

            // Module and routine names are both checked as ProgramName input; the module is
            // checked first, so its warning wins when both are bad.
            InputType itemType = InputType.ProgramName;
            string moduleCheck = RASyntaxChecker.Check(itemType, generator._ExportSettings.exportUserDefinedAtts.ModuleName);

            if (moduleCheck != string.Empty)
            {
                warningMessage = DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_MODULE_ERROR + ", " + moduleCheck;
                return warningMessage;
            }
            string routineCheck = RASyntaxChecker.Check(itemType, generator._ExportSettings.exportUserDefinedAtts.RoutineName);

            if (routineCheck != string.Empty)
            {
                warningMessage = DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_ROUTINE_ERROR + ", " + routineCheck;
                return warningMessage;
            }

            // Runs only after each name has passed on its own; a false result for the pair gives
            // the same-name warning.
            if (!RASyntaxChecker.CheckName(new List<string> { generator._ExportSettings.exportUserDefinedAtts.ModuleName, generator._ExportSettings.exportUserDefinedAtts.RoutineName }))
            {
                warningMessage = DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_NAME_SAME_ERROR;
                return warningMessage;
            }
            // The caller gets null, not an empty string, when every check passes.
            return null;
        }

        /// <summary>
        /// int.Parse throws on text that is not a whole number, so unchecked text can raise a
        /// FormatException here.
        /// </summary>
        public static int m_boxline_Parse(string max)
        {
            return (int.Parse((max)));
        }
    }
}
