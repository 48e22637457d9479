// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.MailItem (not served by any registry).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Exchange.Data.Transport.Email;
using MimeKit;

namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>A message in the transport pipeline with its envelope.</summary>
    public class MailItem
    {
        private readonly EnvelopeRecipientCollection m_recipients = new EnvelopeRecipientCollection();
        private EmailMessage m_message;

        public EnvelopeRecipientCollection Recipients { get { return m_recipients; } }

        /// <summary>The envelope sender.</summary>
        public RoutingAddress FromAddress { get; set; }

        /// <summary>The message itself; a new empty one for a mail item that was not loaded.</summary>
        public EmailMessage Message
        {
            get
            {
                if ( m_message == null )
                    m_message = new EmailMessage( new MimeMessage() );
                return m_message;
            }
        }

        /// <summary>
        /// Reads a MIME message (host side, stand-in only): FromAddress comes from the From header
        /// (the Sender header when From has no mailbox), the envelope recipients from To, Cc and Bcc.
        /// </summary>
        public static MailItem Load( Stream mimeStream )
        {
            MimeMessage mime = MimeMessage.Load( mimeStream );
            MailItem item = new MailItem();
            item.m_message = new EmailMessage( mime );

            MailboxAddress from = mime.From.Mailboxes.FirstOrDefault() ?? mime.Sender;
            if ( from != null )
                item.FromAddress = new RoutingAddress( from.Address );
            foreach ( MailboxAddress mailbox in mime.To.Mailboxes.Concat( mime.Cc.Mailboxes ).Concat( mime.Bcc.Mailboxes ) )
                item.m_recipients.Add( new RoutingAddress( mailbox.Address ) );
            return item;
        }

        /// <summary>Writes the message as it is now, with the changes made to it (host side, stand-in only).</summary>
        public void Save( Stream mimeStream )
        {
            Message.Write( mimeStream );
        }

        /// <summary>A new mail item with a copy of the message as it is now, the same sender and the given recipients.</summary>
        public MailItem Clone( IEnumerable<EnvelopeRecipient> recipients )
        {
            MemoryStream copy = new MemoryStream();
            Save( copy );
            copy.Position = 0;

            MailItem item = new MailItem();
            item.m_message = new EmailMessage( MimeMessage.Load( copy ) );
            item.FromAddress = FromAddress;
            foreach ( EnvelopeRecipient recipient in recipients )
                item.m_recipients.Add( recipient.Address );
            return item;
        }
    }
}
