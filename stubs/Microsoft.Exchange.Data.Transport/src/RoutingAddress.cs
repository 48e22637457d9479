// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.RoutingAddress (not served by any registry).
namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>An SMTP address as the transport routes it.</summary>
    public struct RoutingAddress
    {
        private readonly string m_address;

        public RoutingAddress( string address )
        {
            m_address = address;
        }

        public override string ToString()
        {
            return m_address ?? string.Empty;
        }
    }
}
