/*
 * Stores a cutter library as one string attribute on the active station's active task, and reads
 * it back. Save turns each cutter into a semicolon-separated record, joins the records with a
 * marker and overwrites the attribute. Load splits the attribute the same way, rebuilds each
 * record and keeps only the cutters whose tooldata exists in the station. The three static helpers
 * do the attribute access and swallow any exception, so with no station or task nothing is
 * written, or an empty string is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    internal class CutterSerializer
    {
        /// <summary>
        /// Placed between cutter records; it must not occur inside a record or Load would split the
        /// string at the wrong places.
        /// </summary>
        private const string SEPARATOR_CUTTER = "__#__";
        /// <summary>
        /// Attribute key under which the whole library is kept on the active task.
        /// </summary>
        private const string CUTTER_LIB_ATTR = "__CAM_cutlib";

        public CutterSerializer()
        {
        }

        public void Save(List<Cutter> list)
        {
            // A null list leaves the stored library untouched, whereas an empty list stores an
            // empty string.
            if (list == null)
                return;

            List<string> cutters = new List<string>();
            foreach (Cutter cutter in list)
            {
                cutters.Add(Parameterize(cutter));
            }

            Remove(CUTTER_LIB_ATTR);
            WriteString(CUTTER_LIB_ATTR, string.Join(SEPARATOR_CUTTER, cutters));
        }

        public List<Cutter> Load()
        {
            List<Cutter> result = new List<Cutter>();

            string valueAttr = ReadString(CUTTER_LIB_ATTR);

            if (!string.IsNullOrEmpty(valueAttr))
            {
                // Splitting on the marker gives one string per cutter, in the order Save wrote
                // them.
                string[] tokensCutter = valueAttr.Split(new string[] { SEPARATOR_CUTTER }, StringSplitOptions.None);
                if (tokensCutter != null)
                {
                    foreach (var item in tokensCutter)
                    {
                        Cutter cutter = RebuildCutter(item);
                        // only create cutter if its Tool have also been created
                        if (CutterHelper.SearchTooldataOfCutterInStation(cutter) != null)
                        {
                            result.Add(cutter);
                        }
                    }
                }
            }
            return result;
        }

        private string Parameterize(Cutter cutter)
        {
            // Field order here must match the indexes read in RebuildCutter: name, colour as ARGB
            // integer, radius, length, ball tip, mounting info text, guid.
            string para = cutter.Name;
            para += ";" + cutter.Color.ToArgb().ToString();
            para += ";" + cutter.Radius.ToString();
            para += ";" + cutter.Length.ToString();
            para += ";" + cutter.BallTip.ToString();
            para += ";" + cutter.MountInfo.Infor;
            para += ";" + CutterHelper.ReadGuid(cutter);
            return para;
        }

        /// <summary>
        /// Any parse failure, such as fewer than seven fields or a non-numeric radius, yields null
        /// instead of throwing.
        /// </summary>
        private Cutter RebuildCutter(string para)
        {
            try
            {
                string[] c = para.Split(';');
                string name = c[0];
                Color color = System.Drawing.Color.FromArgb(Convert.ToInt32(c[1]));
                double radius = Convert.ToDouble(c[2]);
                double length = Convert.ToDouble(c[3]);
                bool tip = Convert.ToBoolean(c[4]);
                MountingInfor info = MountingInfor.Load(c[5]);
                string guid = c[6];

                return new Cutter(name, color, radius, length, tip, info, guid);
            }
            catch
            {
            }

            return null;
        }

        private static void WriteString(string key, string value)
        {
            try
            {
                Station aStation = Project.ActiveProject as Station;
                ProjectObject aRobot = aStation.ActiveTask;
                if (aRobot.Attributes.ContainsAttributeKey(key))
                {
                    aRobot.Attributes.Remove(key);
                }
                aRobot.Attributes.Add(key, value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty string when there is no active station or task, when the key is absent
        /// or when an error occurs, and null when the stored value is not a string.
        /// </summary>
        private static string ReadString(string Key)
        {
            try
            {
                Station aStation = Project.ActiveProject as Station;
                ProjectObject aRobot = aStation.ActiveTask;
                if (aRobot.Attributes.ContainsAttributeKey(Key))
                {
                    return aRobot.Attributes[Key] as string;
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        private static void Remove(string Key)
        {
            try
            {
                Station aStation = Project.ActiveProject as Station;
                ProjectObject aRobot = aStation.ActiveTask;
                if (aRobot.Attributes.ContainsAttributeKey(Key))
                {
                    aRobot.Attributes.Remove(Key);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
