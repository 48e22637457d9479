using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ER.Shared.AD
{
    /// <summary>
    /// A directory distinguished name such as "CN=John,OU=Sales,DC=example,DC=com".
    /// Comparisons ignore case and the spaces around the separators.
    /// </summary>
    [Serializable]
    public class ADDistinguishedName
    {
        private string m_strValue;

        public ADDistinguishedName()
        {
            m_strValue = string.Empty;
        }

        public ADDistinguishedName(string strValue)
        {
            m_strValue = strValue ?? string.Empty;
        }

        public string Value()
        {
            return m_strValue;
        }

        /// <summary>
        /// The canonical form: "example.com/Sales/John" for the name above.
        /// </summary>
        public string ToCanonicalName()
        {
            List<string> components = Components();
            string strDomain = string.Join(".", components.Where(c => c.StartsWith("DC=", StringComparison.OrdinalIgnoreCase)).Select(RdnValue));
            IEnumerable<string> path = components.Where(c => !c.StartsWith("DC=", StringComparison.OrdinalIgnoreCase)).Select(RdnValue).Reverse();
            return string.Join("/", new[] { strDomain }.Concat(path));
        }

        public bool Equals(ADDistinguishedName other)
        {
            return other != null && Components().SequenceEqual(other.Components(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when this name lies below the other one in the directory tree (a user in an
        /// organizational unit).
        /// </summary>
        public bool Contains(ADDistinguishedName other)
        {
            List<string> mine = Components();
            List<string> theirs = other.Components();
            return theirs.Count > 0 && mine.Count > theirs.Count
                && mine.Skip(mine.Count - theirs.Count).SequenceEqual(theirs, StringComparer.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return m_strValue;
        }

        private List<string> Components()
        {
            return Regex.Split(m_strValue, @"(?<!\\),").Select(c => Regex.Replace(c.Trim(), @"\s*=\s*", "=")).Where(c => c.Length > 0).ToList();
        }

        private static string RdnValue(string strComponent)
        {
            return strComponent.Substring(strComponent.IndexOf('=') + 1).Replace("\\,", ",");
        }
    }
}
