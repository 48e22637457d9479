// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Routing.QueuedMessageEventSource (not served by any registry).
using System.Collections.Generic;

namespace Microsoft.Exchange.Data.Transport.Routing
{
    /// <summary>The source of a routing event raised for a queued message.</summary>
    public class QueuedMessageEventSource
    {
        private readonly MailItem m_mailItem;
        private readonly List<MailItem> m_forkedMailItems = new List<MailItem>();

        public QueuedMessageEventSource()
        {
        }

        internal QueuedMessageEventSource( MailItem mailItem )
        {
            m_mailItem = mailItem;
        }

        /// <summary>The mail items that Fork made, for the host to deliver (host side, stand-in only).</summary>
        public IList<MailItem> ForkedMailItems { get { return m_forkedMailItems; } }

        /// <summary>
        /// Moves the listed recipients off the current mail item onto a new one that holds a copy
        /// of the message as it is now.
        /// </summary>
        public void Fork( IList<EnvelopeRecipient> recipients )
        {
            m_forkedMailItems.Add( m_mailItem.Clone( recipients ) );
            foreach ( EnvelopeRecipient recipient in recipients )
                m_mailItem.Recipients.Remove( recipient );
        }
    }
}
