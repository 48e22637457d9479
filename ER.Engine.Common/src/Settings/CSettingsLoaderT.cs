using System.IO;
using EVVEREL.Serializers;

namespace ER.Engine.Settings
{
    /// <summary>
    /// Settings of type T in one XML file (CXmlSettingsLoader).
    /// </summary>
    public class CSettingsLoaderT<T>
    {
        private readonly string m_strFilePath;

        public CSettingsLoaderT(string strFilePath)
        {
            m_strFilePath = strFilePath;
        }

        /// <summary>
        /// A missing or unreadable file throws.
        /// </summary>
        public T Load()
        {
            return new CXmlSettingsLoader(m_strFilePath).Load<T>(() => throw new InvalidDataException("Unable to read settings from " + m_strFilePath));
        }

        public void Store(T settings)
        {
            new CXmlSettingsLoader(m_strFilePath).Store(settings);
        }
    }
}
