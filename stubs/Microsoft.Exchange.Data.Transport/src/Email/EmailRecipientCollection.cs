// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Email.EmailRecipientCollection (not served by any registry).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MimeKit;

namespace Microsoft.Exchange.Data.Transport.Email
{
    /// <summary>The mailboxes of one address header (To, Cc or Bcc); changes go to the header.</summary>
    public class EmailRecipientCollection : IEnumerable<EmailRecipient>
    {
        private readonly InternetAddressList m_list;

        internal EmailRecipientCollection( InternetAddressList list )
        {
            m_list = list;
        }

        public int Count { get { return m_list.Mailboxes.Count(); } }

        public EmailRecipient this[ int index ] { get { return new EmailRecipient( m_list.Mailboxes.ElementAt( index ) ); } }

        public void Add( EmailRecipient recipient )
        {
            m_list.Add( recipient.Mailbox );
        }

        /// <summary>Removes the recipient's mailbox, or else the first one with its address.</summary>
        public bool Remove( EmailRecipient recipient )
        {
            return Remove( m_list, recipient.Mailbox, true ) || Remove( m_list, recipient.Mailbox, false );
        }

        public IEnumerator<EmailRecipient> GetEnumerator()
        {
            return m_list.Mailboxes.Select( mailbox => new EmailRecipient( mailbox ) ).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool Remove( InternetAddressList list, MailboxAddress mailbox, bool sameObject )
        {
            foreach ( InternetAddress address in list )
            {
                GroupAddress group = address as GroupAddress;
                if ( group != null )
                {
                    if ( Remove( group.Members, mailbox, sameObject ) )
                        return true;
                }
                else if ( sameObject ? ReferenceEquals( address, mailbox )
                          : string.Equals( ( (MailboxAddress)address ).Address, mailbox.Address, StringComparison.OrdinalIgnoreCase ) )
                {
                    return list.Remove( address );
                }
            }
            return false;
        }
    }
}
