// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.AddressBook (not served by any registry).
using System;
using System.Collections.Generic;

namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>The organization's addresses, as far as the server's accepted domains tell.</summary>
    public class AddressBook
    {
        private readonly HashSet<string> m_acceptedDomains;

        internal AddressBook( IEnumerable<string> acceptedDomains )
        {
            m_acceptedDomains = new HashSet<string>( acceptedDomains ?? new string[ 0 ], StringComparer.OrdinalIgnoreCase );
        }

        /// <summary>True when the address's domain is one of the accepted domains.</summary>
        public bool IsInternal( RoutingAddress address )
        {
            string domain = address.DomainPart;
            return domain != null && m_acceptedDomains.Contains( domain );
        }
    }
}
