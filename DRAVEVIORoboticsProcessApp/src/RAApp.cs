/*
 * Describes one add-in: its name, its display name, its running version and the version last
 * recorded in the active station task. It also holds a MachiningVersionChecker bound to it. The
 * recorded version is stored as an attribute on the active task, under a key built from Name. It
 * is read once in the constructor and written by SaveVersion. ParseVersion pulls a version number
 * out of a download page, and NewVersionReady compares it with Version through
 * RAHelper.ParseVersion.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Properties;

namespace DRAVEVIO.Robotics.Process.App
{
    public class RAApp
    {
        private string _addinId;        
        public string Name { get; set; }                
        public string DisplayName { get; set; }        
        public string Version { get; set; }        
        public string RecordVersion { get; set; }
        public string AddinId
        {
            get { return _addinId; }
        }
        public MachiningVersionChecker VersionChecker { get; set; }

        public RAApp(string name, string displayName, string version)
        {
            Name = name;
            DisplayName = displayName;
            Version = version;
            // Fixed at construction, while AppVersionKey follows later changes to Name.
            _addinId = "__Addin__" + name;
            // Any read error is logged and leaves RecordVersion empty.
            RecordVersion = ReadRecordVersion();
            VersionChecker = new MachiningVersionChecker(this);
        }

        private string AppVersionKey
        {
            get { return "__RA__" + Name; }
        }

        private string ReadRecordVersion()
        {
            string result = "";
            try
            {
                object oVersion = ObjAttributes.Read(Station.ActiveStation.ActiveTask, AppVersionKey);
                if (oVersion != null)
                {
                    result = Convert.ToString(oVersion);
                }
            }
            catch (Exception ex)
            {
                RALogger.Error("ReadRecordVersion Failed: {0}", ex.Message);
            }
            return result;
        }

        /// <summary>    
        /// Save current addin's Version    
        /// </summary>    
        public void SaveVersion()
        {
            try
            {
                ObjAttributes.WriteString(Station.ActiveStation.ActiveTask, AppVersionKey, Version);
                // RecordVersion changes only after the write has succeeded.
                RecordVersion = Version;
            }
            catch (Exception ex)
            {
                RALogger.Error("SaveVersion Failed: {0}", ex.Message);
            }
        }

        public static string ParseVersion(string html)
        {
            string version = null;
            // Matches, for example, '>Download Machining PowerPac 6.2.1<' and captures '6.2.1';
            // only the first match counts, and no match returns null.
            string pattern = "\\>Download Machining PowerPac\\s+(?<v>[\\d\\.]+)\\<";
            Regex r = new Regex(pattern);
            Match m = r.Match(html);
            if (m.Success)
            {
                version = m.Groups["v"].ToString();
            }
            return version;
        }

        public bool NewVersionReady(string version)
        {
            // Both sides go through RAHelper.ParseVersion, so '6.2' against '6.2.1' compares
            // 6.0002 with 6.00020001 and returns true. A null or empty side stands for
            // CURRENT_VERSION_NUMBER.
            return RAHelper.ParseVersion(Version) < RAHelper.ParseVersion(version);
        }
        
        public static void OpenURL(string url)
        {
            System.Diagnostics.Process.Start(url);
        }             
    }
}
