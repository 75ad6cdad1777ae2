/*
 * Saves an object as an XML file and reads it back with XmlSerializer. Restore gives the type's
 * default (null) where the file doesn't exist.
 */
using System.IO;
using System.Xml.Serialization;

namespace Solsalor.BuisnessLogic
{
    public static class XmlHelper
    {
        public static void Save<T>(T obj, string path)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, obj);
            }
        }

        public static T Restore<T>(string path)
        {
            if (!File.Exists(path))
            {
                return default(T);
            }

            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
