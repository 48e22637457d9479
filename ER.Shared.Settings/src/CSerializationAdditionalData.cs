/*
 * Carries the path of the file being read or written, plus a settings version, as a
 * StreamingContext payload. CRuleDescContainer checks for this payload to choose folder-per-rule
 * storage.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Settings
{
    public class CSerializationAdditionalData
    {
        public CSerializationAdditionalData(string strDataFilePath)
        {
            m_strDataFilePath = strDataFilePath;
        }
        public CSerializationAdditionalData(string strDataFilePath, CSettingsVersion version)
        {
            m_strDataFilePath = strDataFilePath;
            m_version = version;
        }
        protected string m_strDataFilePath = "";
        public string DataFilePath { get { return m_strDataFilePath; } }

        /// <summary>
        /// Keeps a fresh CSettingsVersion unless the second constructor supplies one.
        /// </summary>
        protected CSettingsVersion m_version = new CSettingsVersion();

        public CSettingsVersion Version { get { return m_version; } set { m_version = value; } }
    }
}
