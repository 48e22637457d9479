// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.RoutingAddress (not served by any registry).
using System;

namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>An SMTP address as the transport routes it; equal addresses differ at most in case.</summary>
    public struct RoutingAddress : IEquatable<RoutingAddress>
    {
        private readonly string m_address;

        public RoutingAddress( string address )
        {
            m_address = address;
        }

        /// <summary>One '@' with text on both sides.</summary>
        public bool IsValid
        {
            get
            {
                if ( m_address == null )
                    return false;
                int at = m_address.IndexOf( '@' );
                return at > 0 && at < m_address.Length - 1 && m_address.IndexOf( '@', at + 1 ) < 0;
            }
        }

        /// <summary>The text after the '@'; null when the address is not valid.</summary>
        public string DomainPart { get { return IsValid ? m_address.Substring( m_address.IndexOf( '@' ) + 1 ) : null; } }

        public bool Equals( RoutingAddress other )
        {
            return string.Equals( ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase );
        }

        public override bool Equals( object obj )
        {
            return obj is RoutingAddress && Equals( (RoutingAddress)obj );
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode( ToString() );
        }

        public static bool operator ==( RoutingAddress a, RoutingAddress b )
        {
            return a.Equals( b );
        }

        public static bool operator !=( RoutingAddress a, RoutingAddress b )
        {
            return !a.Equals( b );
        }

        public override string ToString()
        {
            return m_address ?? string.Empty;
        }
    }
}
