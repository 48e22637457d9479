using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace EVVEREL.Serializers
{
    /// <summary>
    /// Loads and stores one DataContract object in an XML file.
    /// </summary>
    public class CXmlSettingsLoader
    {
        private readonly string m_strFilePath;

        public CXmlSettingsLoader(string strFilePath)
        {
            m_strFilePath = strFilePath;
        }

        /// <summary>
        /// Returns the stored object, or the default's result when the file is missing or cannot
        /// be read.
        /// </summary>
        public T Load<T>(Func<T> defaultValue)
        {
            if (!File.Exists(m_strFilePath))
            {
                return defaultValue();
            }

            try
            {
                using (var stream = File.OpenRead(m_strFilePath))
                {
                    return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
                }
            }
            catch (Exception)
            {
                return defaultValue();
            }
        }

        public void Store<T>(T value)
        {
            using (var writer = XmlWriter.Create(m_strFilePath, new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, value);
            }
        }
    }
}
