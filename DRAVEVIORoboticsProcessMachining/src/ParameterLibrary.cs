/*
 * Holds a process parameter library read from an XML file: a list of parameter types with their
 * statements and a list of typed name/value parameters. Load builds it from a path, and GetValue
 * then looks values up by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class ProcessParameterLibrary
    {
        public List<ParameterType> ParameterTypes { get; set; }
        public List<ProcessParameter> Parameters { get; set; }

        public static ProcessParameterLibrary Load(string path)
        {
            ProcessParameterLibrary ppLibrary = null;
            if (!File.Exists(path))
            {
                return null;
            }

            // A missing file returns null without logging. A file that fails to deserialize is
            // logged here, then also reported as invalid below, and null is returned.
            try
            {
                ppLibrary = XMLSerializer<ProcessParameterLibrary>.Load(path);
            }
            catch (Exception ex)
            {
                RALogger.Error("ProcessParameterLibrary: {0}", ex.ToString());
            }
            if (ppLibrary == null)
            {
                RALogger.Error("Invalid Process Parameter library");
            }
            return ppLibrary;
        }

        public string GetValue(string name)
        {
           // Find returns the first parameter whose name matches exactly and case-sensitively; an
           // absent name yields null.
           ProcessParameter pp = Parameters.Find(item => item.Name == name);
           if(pp == null)
               return null;
           return pp.Value;
        }
    }

    [Serializable]
    public class ParameterType
    {
        public string Name { get; set; }
        public string Statement { get; set; }
    }

    [Serializable]
    public class ProcessParameter
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }

        public ProcessParameter()
        { }

        public ProcessParameter(string type, string name, string value)
        {
            Type = type;
            Name = name;
            Value = value;
        }
    }
}
