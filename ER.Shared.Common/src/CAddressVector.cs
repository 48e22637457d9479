using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ER.Shared.Common
{
    /// <summary>
    /// A list of SMTP address patterns. A pattern is an address in which '*' stands for any run of
    /// characters and '?' for one character (e.g. "*@example.com"); case is ignored.
    /// </summary>
    [Serializable]
    public class CAddressVector : CStringVector
    {
        public CAddressVector()
        {
        }

        public CAddressVector(string strAddress) : base(strAddress)
        {
        }

        public CAddressVector(IEnumerable<string> addresses) : base(addresses)
        {
        }

        /// <summary>
        /// True when any of the addresses matches any of the patterns.
        /// </summary>
        public bool MatchAddress(CStringVector addresses)
        {
            return this.Any(strPattern => addresses.Any(strAddress => MatchPattern(strPattern, strAddress)));
        }

        private static bool MatchPattern(string strPattern, string strAddress)
        {
            string strRegex = "^" + Regex.Escape(strPattern.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(strAddress.Trim(), strRegex, RegexOptions.IgnoreCase);
        }
    }
}
