// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Email.EmailRecipient (not served by any registry).
using MimeKit;

namespace Microsoft.Exchange.Data.Transport.Email
{
    /// <summary>A person named in one of the message's address headers.</summary>
    public class EmailRecipient
    {
        private readonly MailboxAddress m_mailbox;

        public EmailRecipient( string displayName, string smtpAddress )
            : this( new MailboxAddress( displayName, smtpAddress ) )
        {
        }

        internal EmailRecipient( MailboxAddress mailbox )
        {
            m_mailbox = mailbox;
        }

        internal MailboxAddress Mailbox { get { return m_mailbox; } }

        public string DisplayName { get { return m_mailbox.Name ?? string.Empty; } }

        public string SmtpAddress { get { return m_mailbox.Address; } }
    }
}
