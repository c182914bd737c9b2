using System;
using System.IO;
using System.Xml.Serialization;

namespace EVSATO.akkOmi
{
    /// <summary>
    /// Reads and writes the XML configuration files in the folder the server location names.
    /// </summary>
    public class ConfigFileManager
    {
        /// <summary>
        /// Settings.Default.ServerPath, taken from the program's folder when it is relative; an
        /// absolute path stays as it is.
        /// </summary>
        internal static string ConfigFolder
        {
            get
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.ServerPath);
            }
        }

        public object GetObjectFromFile(string fileName, Type type)
        {
            using (StreamReader reader = new StreamReader(Path.Combine(ConfigFolder, fileName)))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        public void SaveObjectToFile(string fileName, object value)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(ConfigFolder, fileName)))
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
            }
        }
    }
}
