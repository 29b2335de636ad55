using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Defines the GCode rule library.
    /// </summary>
    public class GcodeRuleLibrary : ICloneable
    {
        /// <summary>
        ///  Name of the Library
        /// </summary>
        public string _name;

        /// <summary>
        /// Version of the Library
        /// </summary>
        public double _version;

        /// <summary>
        /// Defines the path of the rule library.
        /// </summary>
        string _strControllerDir;

        /// <summary>
        /// Loading goes through the builder and then deep-copies its rules. This instance keeps its
        /// own rule objects, separate from the builder's.
        /// </summary>
        private void loadLibrary(string strPath, string strFile)
        {
            GcodeRuleLibrary library = GcodeRuleLibraryBuilder.BuildInitLibrary(strPath, strFile);
            _name = library._name;
            _version = library._version;
            foreach (GcodeRule rule in library._rules)
            {
                _rules.Add(rule.Clone() as GcodeRule);
            }
        }

        /// <summary>
        /// The rules of the library.
        /// </summary>
        public CCArrayList<GcodeRule> _rules = new CCArrayList<GcodeRule>();

        /// <summary>
        /// Initializes a new instance of the GcodeRuleLibrary class. 
        /// </summary>
        public GcodeRuleLibrary() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GcodeRuleLibrary class. 
        /// </summary>
        /// <param name="strControllerDir">Path of the rule library.</param>
        public GcodeRuleLibrary(string strControllerDir)
        {
            _strControllerDir = strControllerDir;
        }

        /// <summary>
        /// Constructor of GcodeRuleLibrary.By taking copy  oldLibrary to initialize the new Library. 
        /// </summary>
        /// <param name="oldLibrary">The old library.</param>
        /// <param name="NewName">New name new library.</param>
        public GcodeRuleLibrary(GcodeRuleLibrary oldLibrary, string NewName)
        {
            // An empty new name keeps the old library's name. The rules are deep-copied.
            if (NewName == string.Empty)
            {
                _name = oldLibrary._name;
            }
            else
            {
                _name = NewName; //Copy the new name.
            }
            _version = oldLibrary._version;
            foreach (GcodeRule rule in oldLibrary._rules)
            {
                _rules.Add(rule.Clone() as GcodeRule);
            }
        }

        /// <summary>
        /// Constructor of GcodeRuleLibrary.
        /// </summary>
        /// <param name="strPath">Path of the rule library.</param>
        /// <param name="strFileName">filename of rule library.</param>
        public GcodeRuleLibrary(string strPath, string strFileName)
        {
            try
            {
                this.loadLibrary(strPath, strFileName);
            }
            catch (Exception e)
            {
                // Any load error is wrapped with the full path, so the caller sees which template
                // failed.
                throw new Exception(System.IO.Path.Combine(strPath, strFileName) + " is not a valid CNC code template!\n" + e.Message);
            }
        }

        /// <summary>
        /// Placeholder for reordering the rules; does nothing.
        /// </summary>
        public void Reorder()
        {

        }
        /// <summary>
        /// The writer is closed on each path. Closing it twice has no further effect. Returns false
        /// if serialization fails.
        /// </summary>
        private bool writeXmlFile(string FileName, Type type, object obj)
        {
            bool success = true;
            TextWriter txtWriter = null;
            try
            {
                txtWriter = new StreamWriter(FileName);
                XmlSerializer Serializer = new XmlSerializer(type);
                Serializer.Serialize(txtWriter, obj);
                txtWriter.Close();
            }
            catch
            {
                success = false;
                if (txtWriter != null)
                {
                    txtWriter.Close();
                }
            }
            if (txtWriter != null)
            {
                txtWriter.Close();
            }
            return success;
        }
        /// <summary>
        /// Save library.
        /// </summary>
        public void Save()
        {
            // The file is written to the working directory under the library name, not to
            // _strControllerDir.
            if (!writeXmlFile(_name + ".XML", typeof(GcodeRuleLibrary), this))
            {
                throw new IOException("Unable to save library " + _name + ".XML");
            }
        }
        /// <summary>
        /// Copy a  library using the current library.
        /// </summary>
        /// <param name="NewName">The library name copied.</param>
        /// <returns>The library copied.</returns>
        public GcodeRuleLibrary Copy(string NewName)
        {
            GcodeRuleLibrary Library = new GcodeRuleLibrary(this, NewName);
            return Library;
        }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A new copy.</returns>
        public object Clone()
        {
            return new GcodeRuleLibrary(this,string.Empty);
        }

        /// <summary>
        /// Get TCP mode rule.
        /// </summary>
        /// <returns>The GcodeRule of TCP mode command.</returns>
        public GcodeRule GetTCPModeRule()
        {
            // If several rules have the TCPMode behavior, only the first in list order is
            // returned. Returns null if none exists.
            GcodeRule rule = null;
            foreach (GcodeRule item in _rules)
            {
                if (item._behavior == e_CNCBehavior.TCPMode)
                {
                    rule = item;
                    break;
                }
            }

            return rule;
        }
        /// <summary>
        /// Get all the sub-cordinate rules.
        /// </summary>
        /// <returns>collection of the GcodeRule of all the sub-cordinate command.</returns>
        public List<GcodeRule> GetSubCoordRules()
        {
            // The rules are kept in library order. PreProcess uses the first one's keyword for
            // every Coord rule.
            List<GcodeRule> rules = new List<GcodeRule>();
            foreach (GcodeRule item in _rules)
            {
                if (item._behavior >= e_CNCBehavior.SubCoord0 && item._behavior <= e_CNCBehavior.SubCoord5)
                {
                    rules.Add(item);
                }
            }

            return rules;
        }
        /// <summary>
        /// Get the rule about 5D axis name issue command.
        /// </summary>
        /// <returns>The GcodeRule of 5D axis name issue command.</returns>
        public GcodeRule GetKin5AxisNameRule()
        {
            // If several rules have the AxisName behavior, only the first is returned. Returns
            // null if none exists; PreProcess then skips the rotary axis check.
            GcodeRule rule = null;
            foreach (GcodeRule item in _rules)
            {
                if (item._behavior == e_CNCBehavior.AxisName)
                {
                    rule = item;
                    break;
                }
            }

            return rule;
        }
    }
}
