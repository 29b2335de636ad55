using System;
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Define the user defined Attribute
    /// </summary>
    [Serializable]
    [ProtoContract()]   //  UDEAtt
    public class UDEAtt : ICloneable
    {
        ///// <summary>
        ///// Behavior name defining processing instructions from G-Code file (i.e. spray on, off)
        ///// </summary>
        [ProtoMember(1)]
        public string _UDEbehavior = string.Empty;

        ///// <summary>
        ///// Defined processing instructions from G-Code file (i.e. 1, 0)
        ///// </summary>
        [ProtoMember(2)]
        public string _value = string.Empty;

        /// <summary>
        /// Constant definitions
        /// </summary>
        public const string kUDEBehaviorProcessType = "pt";
        /// <summary>
        /// Each behavior name is saved as its own protobuf field. Changing the ProtoMember numbers
        /// breaks data already stored.
        /// </summary>
        public const string kUDEBehaviorIgnoreTrackStrategy = "its";
        
        /// <summary>
        /// Initializes a new instance of the UDEAtt class. 
        /// </summary>
        private UDEAtt()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the UDEAtt class. 
        /// </summary>
        /// <param name="UDEbehavior">description behaviorho to follow when reading the defined attribtue</param>
        /// <param name="Value">Attribute value</param>
        public UDEAtt(string UDEbehavior, string Value)
        {
            _value = Value;
            _UDEbehavior = UDEbehavior;
        }

        /// <summary>
        /// Both fields are strings, so this new instance shares no changeable state with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return new UDEAtt(_UDEbehavior, _value);
        }
    }
}
