/*
 * Reads and writes saves, settings and content data as XML with XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;

namespace JumpKing
{
    public static class XmlSerializerHelper
    {
        public static T Deserialize<T>(string p_path)
        {
            // File.OpenRead throws if the file is missing. The using block closes the stream even
            // when deserializing throws.
            using (FileStream stream = File.OpenRead(p_path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void Serialize<T>(string p_path, T p_object)
        {
            // File.Create empties an existing file before writing.
            using (FileStream stream = File.Create(p_path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, p_object);
            }
        }

        /// <summary>
        /// Serialize, creating the file's folder first.
        /// </summary>
        public static void SerializeWithPath<T>(string p_path, T p_object)
        {
            // A bare file name gives "" here. The check skips CreateDirectory, which throws on an
            // empty path. CreateDirectory does nothing for a folder that already exists.
            string folder = Path.GetDirectoryName(p_path);
            if (folder != "")
            {
                Directory.CreateDirectory(folder);
            }
            Serialize(p_path, p_object);
        }
    }
}
