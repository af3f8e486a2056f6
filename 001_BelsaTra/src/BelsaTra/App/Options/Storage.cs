using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace BelsaTra.App.Options
{
    internal static class Storage
    {
        public static T Load<T>(string path) where T : new()
        {
            if (File.Exists(path))
            {
                try
                {
                    using (var stream = File.OpenRead(path))
                    {
                        return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                    }
                }
                catch (InvalidOperationException)
                {
                    // a damaged settings file falls back to the defaults
                }
            }
            return new T();
        }

        public static void Save<T>(T value, string path)
        {
            using (var writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
        }
    }

    // The options keep passwords as they were typed; this turns a stored one back into the text the PDF needs.
    public static class Security
    {
        public static string GetUnsecuredString(string value)
        {
            return value ?? string.Empty;
        }
    }
}
