using System.Collections.Generic;
using System.Linq;
using C2Common.LogFile;

namespace ER.Configuration
{
    /// <summary>
    /// A service of the engine, known in the topology by its name.
    /// </summary>
    public class CServiceDescription
    {
        public static readonly CServiceDescription DescriptionEngine = new CServiceDescription("ER.Engine");

        public static readonly CServiceDescription DescriptionSentItemsUpdate = new CServiceDescription("ER.SentItemsUpdater");

        public CServiceDescription(string strName)
        {
            Name = strName;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The servers running one service, as the network configuration lists them.
    /// </summary>
    public class CEnginesTopology
    {
        private readonly CServiceDescription m_description;

        private readonly IC2LogFile m_log;

        public CEnginesTopology(CServiceDescription description, IC2LogFile log)
        {
            m_description = description;
            m_log = log;
        }

        /// <summary>
        /// The service's addresses in the configured order; those of one domain only unless
        /// strDomain is null.
        /// </summary>
        public IEnumerable<string> EnumServers(string strDomain)
        {
            List<string> servers = CNetworkConfigLoader.Load().Servers
                .Where(s => s.Service == m_description.Name && (strDomain == null || s.Domain == strDomain))
                .Select(s => s.Address).ToList();
            if (m_log != null)
                m_log.LogInfoMessage(string.Format("{0} server(s) of {1} configured", servers.Count, m_description.Name));
            return servers;
        }
    }
}
