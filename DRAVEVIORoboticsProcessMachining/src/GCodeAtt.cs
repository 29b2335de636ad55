using System;
using System.Xml.Serialization;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Defines some Gcode attributes.
    /// </summary>
    public class GcodeAtt : ICloneable
    {
        public string _keyWord;
        public e_CNCBehavior _behavior;
        /// <summary>
        /// UDE name to add to the UDE DRAVEVIO basic attribute
        /// </summary>
        public string _UDEbehavior;

        /// <summary>
        /// Initializes a new instance of the GcodeAtt class. 
        /// </summary>
        private GcodeAtt()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GcodeAtt class. 
        /// </summary>
        /// <param name="keyword">The keyword the attribute regexp is.</param>
        /// <param name="behavior">The GcodeAtt's behavior.</param>
        /// <param name="UDEbehavior">The New behavior</param>
        public GcodeAtt(string keyword, e_CNCBehavior behavior, string UDEbehavior)
        {
            _keyWord = keyword;
            _behavior = behavior;
            _UDEbehavior = UDEbehavior;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Return a new GcodeAtt</returns>
        public object Clone()
        {
            // All fields are strings or enums, so this copy is fully independent.
            return new GcodeAtt(_keyWord, _behavior, _UDEbehavior);
        }
    }
}
