using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Linq;
using C2Common;
using C2Common.LogFile;

namespace ER.Shared.AD
{
    /// <summary>
    /// Looks users up in the directory by SMTP address (proxyAddresses or mail) and keeps the
    /// answer per address. A user the directory does not hold gets a record with no properties
    /// (what "not in AD" reads); null means the directory could not be asked.
    /// </summary>
    public class ADCache
    {
        /// <summary>
        /// Integer properties the code reads. AD hands them over as integers; other LDAP clients
        /// (Mono's) hand every value over as a string.
        /// </summary>
        private static readonly string[] s_integerProperties = { "userAccountControl" };

        private readonly string m_strLdapPath;
        private readonly Dictionary<string, UserAdData> m_users = new Dictionary<string, UserAdData>(StringComparer.OrdinalIgnoreCase);
        private readonly object m_lock = new object();

        /// <summary>
        /// Searches the domain of the machine (serverless binding), as under Exchange.
        /// </summary>
        public ADCache() : this(null)
        {
        }

        /// <summary>
        /// Searches below strLdapPath, such as "LDAP://127.0.0.1:389/DC=example,DC=com".
        /// </summary>
        public ADCache(string strLdapPath)
        {
            m_strLdapPath = strLdapPath;
        }

        public UserAdData GetUser(UserAddress address, IC2LogFile2 log)
        {
            string strAddress = address.SmtpAddress.Trim();
            UserAdData user;
            lock (m_lock)
            {
                if (m_users.TryGetValue(strAddress, out user))
                {
                    return user;
                }
            }

            try
            {
                user = QueryUser(strAddress, log);
            }
            catch (Exception ex)
            {
                log.LogException(ex, string.Format("Directory query for '{0}' failed.", strAddress));
                return null;
            }

            lock (m_lock)
            {
                m_users[strAddress] = user;
            }
            return user;
        }

        private UserAdData QueryUser(string strAddress, IC2LogFile2 log)
        {
            log.LogInfoMessage(string.Format("Querying the directory for '{0}'.", strAddress), EnumC2LogFileLevel.Debug);
            string strFilter = string.Format("(|(proxyAddresses=smtp:{0})(mail={0}))", EscapeFilterValue(strAddress));
            SearchResult result;
            using (DirectorySearcher searcher = CreateSearcher(strFilter))
            {
                result = searcher.FindOne();
            }

            ADQueryResultset properties = new ADQueryResultset();
            if (result == null)
            {
                log.LogInfoMessage(string.Format("'{0}' is not in the directory.", strAddress), EnumC2LogFileLevel.Debug);
                return new UserAdData(properties, new ADGroupsList(new string[0]));
            }

            foreach (string strName in result.Properties.PropertyNames)
            {
                properties.Add(strName, ToValue(strName, result.Properties[strName]));
            }
            string strDN = DistinguishedName(result);
            properties.Add(ADPropertyNamesContainer.LdapDistinguishedName, new ADValueString(new[] { strDN }));
            return new UserAdData(properties, new ADGroupsList(FindGroups(strDN)));
        }

        /// <summary>
        /// The groups that hold the object as a member, and the groups that hold those, to any
        /// depth.
        /// </summary>
        private List<string> FindGroups(string strMemberDN)
        {
            List<string> groups = new List<string>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { strMemberDN };
            Queue<string> pending = new Queue<string>(seen);
            while (pending.Count > 0)
            {
                using (DirectorySearcher searcher = CreateSearcher(string.Format("(member={0})", EscapeFilterValue(pending.Dequeue()))))
                {
                    searcher.PropertiesToLoad.Add(ADPropertyNamesContainer.LdapDistinguishedName);
                    using (SearchResultCollection results = searcher.FindAll())
                    {
                        foreach (SearchResult result in results)
                        {
                            string strGroupDN = DistinguishedName(result);
                            if (seen.Add(strGroupDN))
                            {
                                groups.Add(strGroupDN);
                                pending.Enqueue(strGroupDN);
                            }
                        }
                    }
                }
            }
            return groups;
        }

        private DirectorySearcher CreateSearcher(string strFilter)
        {
            DirectorySearcher searcher = new DirectorySearcher(strFilter);
            if (m_strLdapPath != null)
            {
                searcher.SearchRoot = new DirectoryEntry(m_strLdapPath);
            }
            return searcher;
        }

        /// <summary>
        /// AD returns distinguishedName; other LDAP servers name the object only in its path
        /// ("LDAP://server/DN").
        /// </summary>
        private static string DistinguishedName(SearchResult result)
        {
            if (result.Properties.Contains(ADPropertyNamesContainer.LdapDistinguishedName))
            {
                return (string)result.Properties[ADPropertyNamesContainer.LdapDistinguishedName][0];
            }
            string strPath = result.Path;
            return strPath.Substring(strPath.IndexOf('/', strPath.IndexOf("//", StringComparison.Ordinal) + 2) + 1);
        }

        private static IADValue ToValue(string strName, ResultPropertyValueCollection values)
        {
            if (values.Count == 1 && (values[0] is int || s_integerProperties.Contains(strName, StringComparer.OrdinalIgnoreCase)))
            {
                return new ADValueInteger(Convert.ToInt32(values[0], CultureInfo.InvariantCulture));
            }
            if (values.Count == 1 && values[0] is byte[])
            {
                return new ADValueBinary((byte[])values[0]);
            }
            return new ADValueString(values.Cast<object>().Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Escapes a value for an LDAP search filter (RFC 4515).
        /// </summary>
        private static string EscapeFilterValue(string strValue)
        {
            return strValue.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }
    }
}
