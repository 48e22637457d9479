// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Routing.QueuedMessageEventArgs (not served by any registry).
namespace Microsoft.Exchange.Data.Transport.Routing
{
    /// <summary>The arguments of a routing event: the mail item it is raised for.</summary>
    public class QueuedMessageEventArgs
    {
        private readonly MailItem m_mailItem;

        public QueuedMessageEventArgs( MailItem mailItem )
        {
            m_mailItem = mailItem;
        }

        public MailItem MailItem { get { return m_mailItem; } }
    }
}
