using System;
using System.Collections.Generic;
using System.Linq;
using C2Common;
using C2Common.LogFile;

namespace ER.Shared.AD
{
    /// <summary>
    /// What the directory holds about one user: its properties and the groups it belongs to,
    /// directly or through other groups. A user the directory does not hold has no properties
    /// and no groups.
    /// </summary>
    public class UserAdData
    {
        private readonly ADQueryResultset m_properties;
        private readonly ADGroupsList m_groups;

        internal UserAdData(ADQueryResultset properties, ADGroupsList groups)
        {
            m_properties = properties;
            m_groups = groups;
        }

        public ADQueryResultset Properties
        {
            get { return m_properties; }
        }

        public ADGroupsList Groups
        {
            get { return m_groups; }
        }

        /// <summary>
        /// The "smtp:" entries of proxyAddresses (any case, the prefix cut off); mail when there
        /// are none.
        /// </summary>
        public IEnumerable<string> AllSmtpAddresses()
        {
            ADValueString proxies = m_properties.FindValue("proxyAddresses") as ADValueString ?? new ADValueString();
            List<string> addresses = proxies.Where(p => p.StartsWith("smtp:", StringComparison.OrdinalIgnoreCase)).Select(p => p.Substring(5)).ToList();
            ADValueString mail = m_properties.FindValue("mail") as ADValueString;
            return addresses.Count > 0 || mail == null ? addresses : mail;
        }
    }

    /// <summary>
    /// The DNs of the groups a user belongs to.
    /// </summary>
    public class ADGroupsList
    {
        private readonly List<ADDistinguishedName> m_groups;

        internal ADGroupsList(IEnumerable<string> groupDNs)
        {
            m_groups = groupDNs.Select(dn => new ADDistinguishedName(dn)).ToList();
        }

        /// <summary>
        /// True when the list holds the group; DNs compare as ADDistinguishedName does.
        /// </summary>
        public bool FindItem(string strGroupDN, IC2LogFile2 log)
        {
            ADDistinguishedName groupDN = new ADDistinguishedName(strGroupDN);
            bool bFound = m_groups.Any(g => g.Equals(groupDN));
            log.LogInfoMessage(string.Format("Group '{0}' {1} among {2} groups.", strGroupDN, bFound ? "found" : "not found", m_groups.Count), EnumC2LogFileLevel.ll_Detailed);
            return bFound;
        }
    }
}
