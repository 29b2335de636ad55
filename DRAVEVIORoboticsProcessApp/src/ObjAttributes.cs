/*
 * Static helpers that store and fetch typed values (string, int, double, bool) in a
 * ProjectObject's keyed Attributes collection, plus a helper that keeps whole objects there as XML
 * text. Every helper tests for the key first and catches any exception, logging it through Logger
 * or RALogger and falling back to a default instead of throwing. RASerializerHelper builds on
 * ObjAttributes: it serializes an object with XmlSerializer and stores the text as a string
 * attribute on the active station's ActiveTask. Loading reads that string back and deserializes it
 * with the same Type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.App
{
    public class ObjAttributes
    {
        /// <summary>
        /// Joins header and text with one space into a single log message of the given severity.
        /// </summary>
        private static void OutputLog(LogMessageSeverity severity, string header, string text)
        {
            Logger.AddMessage(new LogMessage(header + " " + text, severity));
        }

        /// <summary>
        /// Returns true only when "Private" exists and reads as the int 1; a value stored under
        /// another type fails inside ReadInt and gives the default 0, so the result is false.
        /// </summary>
        public static bool RsProcessDefinitionIsPrivate(ProjectObject Obj)
        {
            if (Obj.Attributes.ContainsAttributeKey("Private"))
            {
                if (ReadInt(Obj, "Private", 0) == 1) return true;
                else return false;
            }
            else
            {
                return false;
            }
        }

        public static bool Exists(ProjectObject po, string key) {

            return po.Attributes.ContainsAttributeKey(key);
        }

        /// <summary>
        /// Returns the raw stored object with no cast, or null when the key is absent or the lookup
        /// throws.
        /// </summary>
        public static object Read(ProjectObject Obj, string Key)
        {
            object value = null;
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    value = Obj.Attributes[Key];             
            }
            catch (System.Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Error, "Read Attribute Key: " + Key, ex.Message);
            }
            return value;            
        }

        public static void WriteString(ProjectObject Obj, string key, string value)
        {
            try
            {
                // Any existing entry is removed before the add, so the key is left holding only
                // the new value; unlike the typed writers, this rewrites even when the value is
                // unchanged.
                if (Obj.Attributes.ContainsAttributeKey(key))
                    Obj.Attributes.Remove(key);
                Obj.Attributes.Add(key, value);
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "WriteString Attribute Key: " + key, ex.Message);
            }
        }

        public static void Remove(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    Obj.Attributes.Remove(Key);
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "Remove Attribute Key: " + Key, ex.Message);
            }
        }

        public static string ReadString(ProjectObject Obj, string Key)
        {
            try
            {
                // `as string` gives null, not an empty string, when the stored value is not a
                // string; only a missing key or a caught exception returns string.Empty.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return Obj.Attributes[Key] as string;
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadString Attribute Key: " + Key, ex.Message);
            }
            return string.Empty;
        }

        public static string ReadString(ProjectObject Obj, string Key, string Default)
        {
            try
            {
                // A missing key returns Default, but a stored non-string value still comes back as
                // null through `as`.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return Obj.Attributes[Key] as string;
                return Default;
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadString Attribute Key: " + Key, ex.Message);
                return Default;
            }
        }

        public static void WriteInt(ProjectObject Obj, string Key, int value)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    // Rewrites only when the value differs from what ReadInt sees, so writing an
                    // equal value leaves the attribute untouched.
                    if (value != ReadInt(Obj, Key))
                    {
                        Obj.Attributes.Remove(Key);
                        Obj.Attributes.Add(Key, value);
                    }
                }
                else
                {
                    Obj.Attributes.Add(Key, value);
                }
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "WriteInt Attribute Key: " + Key, ex.Message);
            }
        }

        public static int ReadInt(ProjectObject Obj, string Key)
        {
            int value = 0;
            try
            {
                // The cast is an unboxing conversion, so the stored object must be exactly a boxed
                // int; a boxed double such as 3.0 throws, the error is logged and 0 is returned.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    value = (int)Obj.Attributes[Key];
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadInt Attribute Key: " + Key, ex.Message);
            }
            return value;
        }

        public static int ReadInt(ProjectObject Obj, string Key, int Default)
        {
            int value = Default;
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    value = (int)Obj.Attributes[Key];
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadInt Attribute Key: " + Key, ex.Message);
            }
            return value;
        }

        public static void WriteDouble(ProjectObject Obj, string Key, double value)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    // Uses plain `!=`, so NaN never compares equal and always triggers a rewrite.
                    if (value != ReadDouble(Obj, Key))
                    {
                        Obj.Attributes.Remove(Key);
                        Obj.Attributes.Add(Key, value);
                    }
                }
                else
                {
                    Obj.Attributes.Add(Key, value);
                }
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "WriteDouble Attribute Key: " + Key, ex.Message);
            }
        }

        public static double ReadDouble(ProjectObject Obj, string Key)
        {
            double _value = 0.0;
            try
            {
                // Unboxing needs a stored double; a stored int 5 throws InvalidCastException,
                // which is logged before 0 is returned.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    _value = (double)Obj.Attributes[Key];
                return _value;
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadDouble Attribute Key: " + Key, ex.Message);
                return 0d;
            }
        }

        public static double ReadDouble(ProjectObject Obj, string Key, double Default)
        {
            try
            {
                // A missing key and a failed cast both yield Default, the failure being logged as
                // well.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (double)Obj.Attributes[Key];
                return Default;
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadDouble Attribute Key: " + Key, ex.Message);
                return Default;
            }
        }

        public static void WriteBool(ProjectObject Obj, string Key, bool value)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    if (value != ReadBool(Obj, Key))
                    {
                        Obj.Attributes.Remove(Key);
                        Obj.Attributes.Add(Key, value);
                    }
                }
                else
                {
                    Obj.Attributes.Add(Key, value);
                }
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "WriteBool Attribute Key: " + Key, ex.Message);
            }
        }

        public static bool ReadBool(ProjectObject Obj, string Key)
        {
            bool _value = false;
            try
            {
                // Only a boxed bool unboxes here; any other stored type is logged and read as
                // false.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    _value = (bool)Obj.Attributes[Key];
                return _value;
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadBool Attribute Key: " + Key, ex.Message);
                return false;
            }
        }

        public static bool ReadBool(ProjectObject Obj, string Key, bool Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (bool)Obj.Attributes[Key];
                return Default;
            }
            catch (System.Exception ex)
            {
                OutputLog(LogMessageSeverity.Error, "ReadBool Attribute Key: " + Key, ex.Message);
                return Default;
            }
        }
    }

    public enum SerializedFormat
    {
        Binary = 0,
        /// <summary>
        /// Numbered implicitly, so Document has the value 1.
        /// </summary>
        Document,
    }

    public class RASerializerHelper
    {
        public static bool Exists(string name)
        {
            // Tests the key on the active station's ActiveTask, the same object that
            // SaveObjectToStation and LoadObjectFromStation use.
            return ObjAttributes.Exists(Station.ActiveStation.ActiveTask, name);
        }

        public static void SaveObjectToStation(string name, Type type, object obj)
        {
            // A null object writes nothing, so any earlier stored text under this name is kept.
            if (obj == null) return;
            try
            {
                // If the active project is not a Station, `as` gives null; the later ActiveTask
                // access throws, and the catch below logs it.
                Station station = Project.ActiveProject as Station;
                var s = new XmlSerializer(type);
                var sb = new StringBuilder();
                s.Serialize(new StringWriter(sb), obj);
                // The XML text replaces any earlier value stored under this name.
                ObjAttributes.WriteString(station.ActiveTask, name, sb.ToString());
            }
            catch (Exception ex)
            {
                RALogger.Error("SaveObjectToStation ex:{0}", ex.Message);
            }
        }

        /// <summary>
        /// The Type must match the one used when saving. The caller casts the returned object,
        /// which is null when nothing is stored or deserialization fails.
        /// </summary>
        public static object LoadObjectFromStation(string name, Type type)
        {
            object obj = null;
            try
            {
                Station station = Station.ActiveStation;
                var str = ObjAttributes.ReadString(station.ActiveTask, name, string.Empty);
                // An absent or empty attribute skips deserialization and leaves obj null.
                if (str != string.Empty)
                {
                    var s = new XmlSerializer(type);
                    obj = s.Deserialize(new StringReader(str));
                }
            }
            catch (Exception ex)
            {
                RALogger.Error("GetObjectFromStation ex:{0}", ex.Message);
            }
            return obj;
        }
    }
}
