using System;
using System.Runtime.Serialization;

namespace ER.Shared.Common
{
    /// <summary>
    /// The version number written ahead of a stored settings object.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CSettingsVersion
    {
        [DataMember]
        private int m_nVersion;

        public CSettingsVersion()
        {
        }

        public CSettingsVersion(int nVersion)
        {
            m_nVersion = nVersion;
        }

        public int Version
        {
            get { return m_nVersion; }
        }
    }
}
