/*
 * Produces G-code rule libraries, either by deserializing a GcodeRuleLibrary from an XML file or
 * by assembling a fixed list of rules in code. ReadXmlTemplate does the file work and is shared by
 * CheckCNCCodeLibrary, which only reports whether a library came back, and BuildInitLibrary, which
 * first makes sure the controller directory exists and then loads the named file from it. Read and
 * parse errors surface as a plain Exception carrying the original message. CreateHardCodeTemplate
 * lists motion rules G1, G0, G2 and G3 with axis, feed and speed attributes, followed by state
 * rules without attributes. List order matters, because rule search stops at the first rule that
 * validates.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class GcodeRuleLibraryBuilder
    {
        #region ParseFromCode

        /// <summary>
        /// Deserializes the whole file as a GcodeRuleLibrary root. The StreamReader is closed in
        /// the finally block on success and on failure.
        /// </summary>
        private static GcodeRuleLibrary ReadXmlTemplate(string FileName)
        {
            GcodeRuleLibrary library = null;
            TextReader reader = null;
            try
            {
                // StreamReader reads the file as UTF-8 unless a byte order mark indicates another
                // encoding. A missing file throws here and goes to the catch below.
                reader = new StreamReader(FileName);
                XmlTextReader textReader = new XmlTextReader(reader);
                // With no resolver, external DTDs or entities referenced by the XML are not
                // fetched.
                textReader.XmlResolver = null;
                // A new XmlSerializer for GcodeRuleLibrary is built on every call.
                XmlSerializer xd = new XmlSerializer(typeof(GcodeRuleLibrary));
                library = (GcodeRuleLibrary)xd.Deserialize(textReader);
            }
            catch (Exception ex)
            {
                if (library != null)
                {
                    library = null;
                }
                // Any failure, including a missing file or malformed XML, is rethrown as a plain
                // Exception with the same message. Callers therefore cannot catch it by the
                // original exception type, and it carries no inner exception.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Closing the StreamReader also releases the file handle. The XmlTextReader wraps
                // it and is not closed separately.
                if (reader != null) reader.Close();
            }
            if (library != null)
            { 
                int len = library._rules.Count;
            }
            return library;

        }

        /// <summary>
        /// Every rule built here uses KeyWordOrAtts and priority 1. Motion rules carry attribute
        /// lists, and state rules get an empty attribute list, so state rules can only match on
        /// their exact G number.
        /// </summary>
        private static GcodeRuleLibrary CreateHardCodeTemplate()
        {
            GcodeRuleLibrary gcodeLibrary = new GcodeRuleLibrary();
            gcodeLibrary._name = "BuiltIn_Gcode_Rules_library";
            gcodeLibrary._version = 1.0;
            // Divides by ten until the value is below 1.0. Starting at 1.0, one pass gives 0.1,
            // which is the stored version, and adding 0 leaves it unchanged.
            while (gcodeLibrary._version >= 1.0)
            {
                gcodeLibrary._version /= 10;
            }
            gcodeLibrary._version += 0;

            // A fresh rule list replaces whatever the constructor set.
            gcodeLibrary._rules = new CCArrayList<GcodeRule>();
            GcodeRule gcodeRule;

            // G1 is first in the list, and KeyWordOrAtts accepts on any single attribute. So when
            // searching from index 0, a line such as G2 X10 with no G1 word already matches this
            // rule with status Attribute.
            gcodeRule = new GcodeRule("G1");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.LINEAR;
            gcodeRule._keyWord = "G";
            // With _keynumber set, checkKey and ApplyRule require a G word whose number is exactly
            // 1. A value of -1 would accept any G word.
            gcodeRule._keynumber = 1;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.MOTION;
            // G1 is the only rule here that is given a _UDEatts list.
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeRule._UDEatts = new CCArrayList<GcodeAtt>();
            // X through S each map to the behavior of the same name with an empty UDE name, so
            // ApplyRule sends each one to UpdateGBehavior.
            gcodeRule._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));
            // E is a UDE attribute named ToolChange, so ApplyRule sends it to UpdataUDE instead of
            // UpdateGBehavior.
            gcodeRule._atts.Add(new GcodeAtt("E", e_CNCBehavior.UDE, "ToolChange"));
            // U goes into _UDEatts with the name Test. ApplyRule passes it to UpdataUDE and then
            // to UpdateUDEAtt.
            gcodeRule._UDEatts.Add(new GcodeAtt("U", e_CNCBehavior.UDE,"Test"));
            gcodeLibrary._rules.Add(gcodeRule);

            // G0 repeats G1's eleven attributes X through S but has no E attribute, and no
            // _UDEatts list is set here.
            gcodeRule = new GcodeRule("G0");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.RAPID;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 0;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.MOTION;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeRule._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));
            gcodeLibrary._rules.Add(gcodeRule);

            // G2 uses the same eleven attributes as G0. Only a G word with number 2 satisfies
            // checkKey, though any one of the attributes alone also satisfies checkAtts.
            gcodeRule = new GcodeRule("G2");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.CW_ARC;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 2;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.MOTION;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeRule._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));
            gcodeLibrary._rules.Add(gcodeRule);

            // G3 differs from G2 only in its number and its CCW_ARC behavior.
            gcodeRule = new GcodeRule("G3");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.CCW_ARC;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 3;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.MOTION;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeRule._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            gcodeRule._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));
            gcodeLibrary._rules.Add(gcodeRule);

            // From here on the rules are STATE type with an empty attribute list. checkAtts
            // returns false for them, so each is selected only by its exact G number.
            gcodeRule = new GcodeRule("G17");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.PLANE_XY;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 17;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G18 follows the same pattern as G17, with PLANE_ZX.
            gcodeRule = new GcodeRule("G18");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.PLANE_ZX;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 18;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G19 completes the plane group, with PLANE_ZY.
            gcodeRule = new GcodeRule("G19");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.PLANE_ZY;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 19;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G70 and G71 set UNIT_INCH and UNIT_MM. ApplyRule removes the G word from the line
            // when UpdateGBehavior accepts it.
            gcodeRule = new GcodeRule("G70");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.UNIT_INCH;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 70;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G71");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.UNIT_MM;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 71;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G90 and G91 map to ABSOLUTE and INCREMENTAL.
            gcodeRule = new GcodeRule("G90");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.ABSOLUTE;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 90;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G91");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.INCREMENTAL;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 91;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G92 maps to ZERORESET. With no attributes, axis words on the same line are not
            // consumed by this rule and stay in the keyword list.
            gcodeRule = new GcodeRule("G92");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.ZERORESET;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 92;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G93 to G95 map to SPEED1, SPEED2 and SPEED3, in that order.
            gcodeRule = new GcodeRule("G93");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SPEED1;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 93;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G94");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SPEED2;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 94;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G95");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SPEED3;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 95;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G96 and G97 map to SPINDLE_CW and SPINDLE_CCW.
            gcodeRule = new GcodeRule("G96");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SPINDLE_CW;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 96;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G97");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SPINDLE_CCW;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 97;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // G53 maps to MachineCoord, and the G54 through G59 rules that follow map to SubCoord0
            // through SubCoord5.
            gcodeRule = new GcodeRule("G53");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.MachineCoord;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 53;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G54");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SubCoord0;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 54;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G55");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SubCoord1;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 55;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G56");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SubCoord2;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 56;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G57");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SubCoord3;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 57;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G58");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SubCoord4;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 58;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            gcodeRule = new GcodeRule("G59");
            gcodeRule._acceptType = e_acceptType.KeyWordOrAtts;
            gcodeRule._behavior = e_CNCBehavior.SubCoord5;
            gcodeRule._keyWord = "G";
            gcodeRule._keynumber = 59;
            gcodeRule._priority = 1;
            gcodeRule._type = e_CNCType.STATE;
            gcodeRule._atts = new CCArrayList<GcodeAtt>();
            gcodeLibrary._rules.Add(gcodeRule);

            // The library holds 24 rules, 4 motion and 20 state, in the order that searchNextRule
            // walks them.
            return gcodeLibrary;
        }

        /// <summary>
        /// ReadXmlTemplate throws on any open or parse failure, and that exception leaves this
        /// method. False comes back only if deserialization returns null without throwing.
        /// </summary>
        public static bool CheckCNCCodeLibrary(string full_file_name)
        {
            GcodeRuleLibrary library = ReadXmlTemplate(full_file_name);
            if (library == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The directory is created if missing, so a first call with an absent directory creates it
        /// and then fails on the missing file with an Exception from ReadXmlTemplate. Path.Combine
        /// joins the two arguments, and an absolute strFileName replaces the directory part.
        /// </summary>
        public static GcodeRuleLibrary BuildInitLibrary(string strControllerDir, string strFileName)
        {
            string dirPath = strControllerDir;
            // Directory.CreateDirectory also creates any missing parent directories.
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            string filePath = Path.Combine(strControllerDir, strFileName);
            GcodeRuleLibrary library = ReadXmlTemplate(filePath);

            if (library == null)
            {
                // Reached only when deserialization returns null. The message names the full
                // combined path.
                throw new Exception(filePath + " is not a valid CNC code template!");
            }

            return library;
        }
        #endregion
    }
}
