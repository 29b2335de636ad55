using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Diagnostics;
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Defines the Gcode rule.
    /// </summary>
    public class GcodeRule : ICloneable
    {

        /// <summary>
        /// The fields are public so that XmlSerializer can read and write the rule library.
        /// </summary>
        public string _name;

        public int _priority;

        public e_CNCType _type;

        public e_CNCBehavior _behavior;

        /// <summary>
        /// UDE name to add to the UDE DRAVEVIO basic attribute
        /// </summary>
        public string _UDEbehavior;

        public string _keyWord;

        /// <summary>
        /// The number is a decimal so that numbers such as 54.1 compare exactly with values parsed
        /// from the file.
        /// </summary>
        public decimal _keynumber;

        /// <summary>
        /// Defines the keyword and attributes required to collect a parameter.  
        /// </summary>
        public e_acceptType _acceptType; //first word or the code after.

        public CCArrayList<GcodeAtt> _atts =
            new CCArrayList<GcodeAtt>();

        /// <summary>
        /// List of optional User Defined attributes 
        /// </summary>
        public CCArrayList<GcodeAtt> _UDEatts = new CCArrayList<GcodeAtt>();

        /// <summary>
        /// Initializes a new instance of the GcodeRule class. 
        /// </summary>
        private GcodeRule()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GcodeRule class. 
        /// </summary>
        /// <param name="name">The name of  new Gcoderule.</param>
        public GcodeRule(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Initializes a new instance of the GcodeRule class. 
        /// </summary>
        /// <param name="oldRule">The GcodeRule be copied.</param>
        /// <param name="name">The copied rul name.</param>
        public GcodeRule(GcodeRule oldRule, string name)
        {
            // An empty name keeps the source rule's name. Both attribute lists are deep-copied so
            // edits to a copy do not affect the original.
            if (name == string.Empty)
            {
                _name = oldRule._name;
            }
            else
            {
                _name = name.ToString();
            }
            _priority = oldRule._priority;
            _type = oldRule._type;
            _behavior = oldRule._behavior;
            _UDEbehavior = oldRule._UDEbehavior;
            _keyWord = oldRule._keyWord;
            _keynumber = oldRule._keynumber;
            _acceptType = oldRule._acceptType;
            foreach (GcodeAtt att in oldRule._atts)
            {
                _atts.Add(att.Clone() as GcodeAtt);
            }
            foreach (GcodeAtt att in oldRule._UDEatts)
            {
                _UDEatts.Add(att.Clone() as GcodeAtt);
            }
        }

        /// <summary>
        /// Methoc is used for copy a new Gcoderule using a original rule.
        /// </summary>
        /// <returns>The new GcodeRule.</returns>
        public object Clone()
        {
            return new GcodeRule(this, string.Empty);
        }
    }
}
