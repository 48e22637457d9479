using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using EVVEREL.Serializers;

[assembly: AssemblyVersion("3.0.0.0")]

namespace ER.Configuration
{
    /// <summary>
    /// How the engine's services are found: on this machine at the configured addresses
    /// (stand-alone mode), or on the servers the topology lists for each service.
    /// </summary>
    [DataContract(Name = "NetworkConfig", Namespace = "http://www.calnelia.com")]
    public class CNetworkConfig
    {
        [DataMember]
        public bool StandAloneMode { get; set; } = true;

        [DataMember]
        public List<CServerDesc> Servers { get; set; } = new List<CServerDesc>();
    }

    /// <summary>
    /// One service on one server: the service's name (CServiceDescription.Name), its address and
    /// the domain the server belongs to.
    /// </summary>
    [DataContract(Name = "Server", Namespace = "http://www.calnelia.com")]
    public class CServerDesc
    {
        [DataMember]
        public string Service { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string Domain { get; set; }
    }

    /// <summary>
    /// The network configuration in Config\Network.xml below the common application data folder;
    /// stand-alone mode when there is none.
    /// </summary>
    public static class CNetworkConfigLoader
    {
        public static readonly string RelativePath = Path.Combine("CalneLia Exchange Rules", "Config", "Network.xml");

        public static CNetworkConfig Load()
        {
            return new SettingsLoaderT<CNetworkConfig>().Load(RelativePath, false);
        }
    }

    public static class VersionChecker
    {
        /// <summary>
        /// The product version a service must answer with to be used.
        /// </summary>
        public static string GetVersion()
        {
            return typeof(VersionChecker).Assembly.GetName().Version.ToString();
        }
    }
}
