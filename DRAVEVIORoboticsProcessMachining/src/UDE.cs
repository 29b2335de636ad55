using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// SkipConstructor bypasses field initializers on deserialization. An empty list is read back
    /// as null, so it is restored below.
    /// </summary>
    [ProtoBuf.ProtoContract(SkipConstructor = true)]
    [Serializable]
    public class UDE:ICloneable
    {
        [ProtoBuf.ProtoAfterDeserialization()]
        public void ProtoAfterDeserialization()
        {
            if(_UDEAtts == null)
            {
                _UDEAtts = new List<UDEAtt>();
            }
        }

        ///// <summary>
        ///// Behavior name defining processing instructions from G-Code file (i.e. spray on, off)
        ///// </summary>
        [ProtoBuf.ProtoMember(1)]
        public string _UDEbehavior = string.Empty;

        ///// <summary>
        ///// Defined processing instructions from G-Code file (i.e. 1, 0)
        ///// </summary>
        [ProtoBuf.ProtoMember(2)]
        public string _value = string.Empty;

       ///// <summary>
       ///// Defined processing sub instructions from G-Code file (i.e. set=1)
       ///// </summary>
        [ProtoBuf.ProtoMember(3)]
        public List<UDEAtt> _UDEAtts = new List<UDEAtt>();

        /// <summary>
        /// Initializes a new instance of the UDE class. 
        /// </summary>
        private UDE()
        {
        }

        /// <summary>
        /// Initializes a new instance of the UDE class. 
        /// </summary>
        public UDE(string UDEbehavior, string Value, List<UDEAtt> UDEAtts)
        {
            _value = Value;
            _UDEbehavior = UDEbehavior;
            if (UDEAtts != null)
            {
                // The given attribute objects are added by reference, not cloned.
                _UDEAtts.AddRange(UDEAtts);
            }
        }

        /// <summary>
        /// The clone gets a new list but shares the same UDEAtt objects as the original.
        /// </summary>
        public object Clone()
        {
            return new UDE(_UDEbehavior, _value, _UDEAtts);
        }

    }
}
