using System;
using System.IO;
using System.Runtime.Serialization;
using EVVEREL.Serializers;

namespace Agent
{
    /// <summary>
    /// The agent's own settings, stored as Config\Agent.xml below the common application data
    /// folder (the installer writes them).
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class Config
    {
        public static readonly string RelativePath = Path.Combine("CalneLia Exchange Rules", "Config", "Agent.xml");

        /// <summary>
        /// The directory the agent asks about senders and recipients, e.g.
        /// "LDAP://dc.example.com/DC=example,DC=com"; empty for the server's own domain.
        /// </summary>
        [DataMember]
        public string LdapPath { get; set; }

        public static Config Load()
        {
            string strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), RelativePath);
            return new SettingsLoaderT<Config>().Load(strPath, false);
        }
    }
}
