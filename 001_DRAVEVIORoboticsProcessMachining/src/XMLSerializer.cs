using System.IO;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Reads and writes an object of type T as an XML file.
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

        public static void Save(string path, T obj)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
            }
        }
    }
}
