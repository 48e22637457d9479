using System;
using System.Collections.Generic;

namespace ER.Shared.AD
{
    /// <summary>
    /// The properties the directory returned for one object, by LDAP name (any case).
    /// </summary>
    public class ADQueryResultset
    {
        private readonly Dictionary<string, IADValue> m_values = new Dictionary<string, IADValue>(StringComparer.OrdinalIgnoreCase);

        public int Count
        {
            get { return m_values.Count; }
        }

        /// <summary>
        /// Null when the object has no such property.
        /// </summary>
        public IADValue FindValue(string strLdapName)
        {
            IADValue value;
            m_values.TryGetValue(strLdapName, out value);
            return value;
        }

        internal void Add(string strLdapName, IADValue value)
        {
            m_values[strLdapName] = value;
        }
    }

    /// <summary>
    /// LDAP names of the properties the code asks for by name.
    /// </summary>
    public static class ADPropertyNamesContainer
    {
        public const string LdapDistinguishedName = "distinguishedName";
    }
}
