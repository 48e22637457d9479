// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.SmtpServer (not served by any registry).
using System.Collections.Generic;

namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>The transport server that hosts the agents.</summary>
    public class SmtpServer
    {
        private readonly string m_name;
        private readonly AddressBook m_addressBook;

        public SmtpServer( string name, IEnumerable<string> acceptedDomains )
        {
            m_name = name;
            m_addressBook = new AddressBook( acceptedDomains );
        }

        public string Name { get { return m_name; } }

        public AddressBook AddressBook { get { return m_addressBook; } }
    }
}
