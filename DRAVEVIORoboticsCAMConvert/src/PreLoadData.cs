/*
 * Keeps two prompt flags in an XML file at a fixed per-user path. Load never throws and falls back
 * to a new instance with both flags on. Save creates the folder if needed, writes the whole object
 * and logs any failure instead of throwing, so a change is kept only when Save is called.
 */
using System;
using System.IO;
using DRAVEVIO.Robotics.Process.Machining;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>The user's start-up preferences, kept in a small XML file under the user's application-data folder.</summary>
    public class PreLoadData
    {
        /// <summary>
        /// Public fields and the implicit parameterless constructor are what XmlSerializer needs.
        /// Elements missing from an older file keep these initial values.
        /// </summary>
        public bool PromptWhenNewVersionFound = true;
        public bool PromptWhenTestVersion = true;

        public static string FilePath
        {
            get
            {
                // Recomputed on every access, so Load and Save always resolve the same folder for
                // the current user.
                string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "CAM Converter");
                return Path.Combine(folder, "PreLoadData.xml");
            }
        }

        /// <summary>A missing or unreadable file gives the defaults (both prompts on).</summary>
        public static PreLoadData Load()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    PreLoadData data = XMLSerializer<PreLoadData>.Load(FilePath);
                    // Guards against the unshown XMLSerializer helper returning null, which falls
                    // through to the defaults.
                    if (data != null)
                    {
                        return data;
                    }
                }
            }
            catch (Exception ex)
            {
                CAMConvertLogger.WriteToLog("PreLoadData.Load failed: " + ex.Message, DebugLevel.Exception);
            }
            return new PreLoadData();
        }

        public void Save()
        {
            try
            {
                // Does nothing when the folder exists; it is needed only the first time, when the
                // file is written.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                // Overwrites any existing file rather than appending.
                using (StreamWriter writer = new StreamWriter(FilePath))
                {
                    new XmlSerializer(typeof(PreLoadData)).Serialize(writer, this);
                }
            }
            catch (Exception ex)
            {
                CAMConvertLogger.WriteToLog("PreLoadData.Save failed: " + ex.Message, DebugLevel.Exception);
            }
        }
    }
}
