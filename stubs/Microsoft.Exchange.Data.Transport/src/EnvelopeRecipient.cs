// Stand-in for Exchange's envelope recipients (Microsoft.Exchange.Data.Transport, not served by any registry).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>A recipient the transport delivers the mail item to.</summary>
    public class EnvelopeRecipient
    {
        internal EnvelopeRecipient( RoutingAddress address )
        {
            Address = address;
        }

        public RoutingAddress Address { get; private set; }
    }

    /// <summary>
    /// The mail item's envelope recipients. An enumeration fails once a recipient is added or
    /// removed while it runs.
    /// </summary>
    public class EnvelopeRecipientCollection : IEnumerable<EnvelopeRecipient>
    {
        private readonly List<EnvelopeRecipient> m_recipients = new List<EnvelopeRecipient>();

        public int Count { get { return m_recipients.Count; } }

        public void Add( RoutingAddress address )
        {
            m_recipients.Add( new EnvelopeRecipient( address ) );
        }

        public bool Remove( EnvelopeRecipient recipient )
        {
            return m_recipients.Remove( recipient );
        }

        public IEnumerator<EnvelopeRecipient> GetEnumerator()
        {
            return m_recipients.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
