// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.MailItem (not served by any registry).
namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>A message in the transport pipeline with its envelope.</summary>
    public class MailItem
    {
        private readonly EnvelopeRecipientCollection m_recipients = new EnvelopeRecipientCollection();

        public EnvelopeRecipientCollection Recipients { get { return m_recipients; } }
    }
}
