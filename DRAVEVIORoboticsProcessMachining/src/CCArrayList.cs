using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Typed list of the rule libraries. A plain public collection, so XmlSerializer writes it as
    /// an array element and reads it back.
    /// </summary>
    [Serializable]
    public class CCArrayList<T> : List<T>
    {
    }
}
