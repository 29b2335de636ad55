/*
 * Turns computed calibrations into RAPID module text and files. ToFiles filters the collection and
 * gives each calibration a unique module name from ToRapidName. It then writes the text that
 * ToModule builds: comment lines with the touched points and deviation, followed by one PERS
 * tooldata and one PERS wobjdata. Positions are held in metres and multiplied by 1000 for
 * millimetres. Pose, Pos and Num format arrays and numbers in the invariant culture, so the output
 * does not depend on the machine's decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// Writes the calibrations as RAPID: one module file (name.mod) per calibration, declaring
    /// the tooldata and wobjdata it concerns with the calibrated frame. Lengths are written in
    /// millimetres, numbers in the invariant culture.
    /// </summary>
    public class CCCalibrationFormatter
    {
        private readonly CCCalibrationCollection _collection;

        public CCCalibrationFormatter(CCCalibrationCollection collection)
        {
            _collection = collection;
        }

        /// <summary>
        /// Writes the module files into the folder (made when missing). files holds the written
        /// paths; false with a message when there is nothing to write or writing fails.
        /// </summary>
        public bool ToFiles(string folder, out List<string> files, out string message)
        {
            files = new List<string>();
            List<CCCalibration> calibrations = new List<CCCalibration>();
            if (_collection != null)
            {
                // Calibrations that are not computed are left out; a null collection leaves the
                // list empty and ends in the message below.
                calibrations = _collection.Calibrations.FindAll(c => c.IsComputed);
            }
            if (calibrations.Count == 0)
            {
                message = "There is no calibration to export.";
                return false;
            }
            try
            {
                Directory.CreateDirectory(folder);
                foreach (CCCalibration calibration in calibrations)
                {
                    // Names that become the same RAPID name get a number.
                    string baseName = ToRapidName(calibration.Name);
                    string moduleName = baseName;
                    // Compared case-insensitively, and only against files written in this call.
                    // For example, "Cell A" and "cell-a" become "Cell_A" and "cell_a", so the
                    // second is named "cell_a_2". Files already in the folder are not checked and
                    // are overwritten.
                    for (int n = 2; files.Exists(f => string.Equals(Path.GetFileNameWithoutExtension(f), moduleName, StringComparison.OrdinalIgnoreCase)); n++)
                    {
                        string suffix = "_" + n;
                        // Keeps the name within 32 characters: a 31-character base with "_2" would
                        // be 33, so the base is cut to 30 characters before the suffix.
                        moduleName = (baseName.Length + suffix.Length > 32 ? baseName.Substring(0, 32 - suffix.Length) : baseName) + suffix;
                    }
                    string file = Path.Combine(folder, moduleName + ".mod");
                    // Writes UTF-8 without a byte order mark.
                    File.WriteAllText(file, ToModule(calibration, moduleName), new UTF8Encoding(false));
                    files.Add(file);
                }
            }
            catch (Exception ex)
            {
                // On failure files still holds the paths written before the error.
                message = ex.Message;
                return false;
            }
            message = string.Empty;
            return true;
        }

        /// <summary>
        /// The RAPID module of one calibration.
        /// </summary>
        public static string ToModule(CCCalibration calibration, string moduleName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("MODULE " + moduleName);
            sb.AppendLine("    ! Calibration " + calibration.Name + ", " + calibration.Created.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
            sb.AppendLine(calibration.RobotHoldWobj
                ? "    ! Robot holds work object " + calibration.WobjName + "; frame of fixed tool " + calibration.ToolName + " from the touched points."
                : "    ! Robot holds tool " + calibration.ToolName + "; user frame of work object " + calibration.WobjName + " from the touched points.");
            for (int i = 0; i < calibration.Points.Count; i++)
            {
                double[] p = calibration.Points[i].Position;
                sb.AppendLine("    ! P" + (i + 1) + ": " + Pos(p));
            }
            // MaxDeviation is in metres; e.g. 0.00012 is written as 0.12 mm.
            sb.AppendLine("    ! Max. deviation from the XY plane: " + Num(calibration.MaxDeviation * 1000) + " mm");

            // Read as RAPID loaddata: index 0 is mass, 1 to 3 the centre of gravity (scaled to
            // mm), 4 to 7 the axes-of-moment quaternion, 8 to 10 the inertias, so the array needs
            // at least 11 entries.
            double[] load = calibration.ToolLoad;
            // robhold is TRUE exactly when the robot holds the tool, the opposite of the wobjdata
            // flag below.
            sb.AppendLine("    PERS tooldata " + calibration.ToolName + ":=[" + Bool(!calibration.RobotHoldWobj) + "," + Pose(calibration.ToolFrame) + ","
                + "[" + Num(load[0]) + ",[" + Num(load[1] * 1000) + "," + Num(load[2] * 1000) + "," + Num(load[3] * 1000) + "],"
                + "[" + Num(load[4]) + "," + Num(load[5]) + "," + Num(load[6]) + "," + Num(load[7]) + "],"
                + Num(load[8]) + "," + Num(load[9]) + "," + Num(load[10]) + "]];");
            // Uses the RAPID wobjdata fields in order: robhold, ufprog, ufmec, user frame, object
            // frame.
            sb.AppendLine("    PERS wobjdata " + calibration.WobjName + ":=[" + Bool(calibration.RobotHoldWobj) + ",TRUE,\"\","
                + Pose(calibration.UserFrame) + "," + Pose(calibration.ObjectFrame) + "];");
            sb.AppendLine("ENDMODULE");
            return sb.ToString();
        }

        /// <summary>
        /// A RAPID name from any text: letters, digits and '_', a letter first, at most 32.
        /// </summary>
        public static string ToRapidName(string name)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in name ?? string.Empty)
            {
                // Only ASCII letters and digits survive; every other character, including
                // non-ASCII letters and spaces, becomes '_', e.g. "Tool 1/ä" gives "Tool_1__".
                bool ok = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9');
                sb.Append(ok ? c : '_');
            }
            // An empty result or one starting with a digit or '_' gets a prefix, e.g. "1st"
            // becomes "Calib_1st".
            if (sb.Length == 0 || !char.IsLetter(sb[0]))
            {
                sb.Insert(0, "Calib_");
            }
            // The cut is applied after the prefix, so a long name loses characters from its end.
            return sb.Length > 32 ? sb.ToString(0, 32) : sb.ToString();
        }

        // [[x,y,z],[q1,q2,q3,q4]] with the position in mm.
        private static string Pose(double[] pose)
        {
            // Needs at least seven entries: position in metres at 0 to 2, quaternion at 3 to 6.
            return "[" + Pos(pose) + ",[" + Num(pose[3]) + "," + Num(pose[4]) + "," + Num(pose[5]) + "," + Num(pose[6]) + "]]";
        }

        private static string Pos(double[] p)
        {
            return "[" + Num(p[0] * 1000) + "," + Num(p[1] * 1000) + "," + Num(p[2] * 1000) + "]";
        }

        private static string Num(double value)
        {
            // Writes up to six decimals with no trailing zeros, e.g. 0.1234567 gives "0.123457"
            // and 12.5 gives "12.5".
            string s = value.ToString("0.######", CultureInfo.InvariantCulture);
            // A small negative value such as -0.0000001 rounds to "-0", which is written as "0".
            return s == "-0" ? "0" : s;
        }

        private static string Bool(bool value)
        {
            return value ? "TRUE" : "FALSE";
        }
    }
}
