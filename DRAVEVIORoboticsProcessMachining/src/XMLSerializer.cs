using System.IO;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Reads an object of type T from an XML file.
    /// </summary>
    public static class XMLSerializer<T> where T : class
    {
        /// <summary>
        /// Throws when the file is missing or is not a T.
        /// </summary>
        public static T Load(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
            }
        }
    }
}
