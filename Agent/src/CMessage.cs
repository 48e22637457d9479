using System;
using System.Collections.Generic;
using ER.Shared.AD;
using ER.Shared.Common;
using ER.Shared.ExchangeServerProvider;
using ER.Shared.ExchangeServerProvider.Interfaces;
using ER.Shared.RulesProcessor;
using ER.Shared.RulesProcessor.Trace;
using Microsoft.Exchange.Data.Transport;
using Microsoft.Exchange.Data.Transport.Routing;

namespace Agent
{
    /// <summary>
    /// A mail item of the transport as the rules processor sees it. The sender is the envelope
    /// sender, the recipients the envelope recipients; the server's address book tells internal
    /// addresses from external ones. The sender gets its distinguished name from the directory, as
    /// Exchange hands it over for a sender of its own organisation.
    /// </summary>
    public class CMessage : IMessage
    {
        private readonly MailItem m_mailItem;
        private readonly QueuedMessageEventSource m_source;
        private readonly TypeActivator m_typeActivator;
        private readonly CEmailPerson m_sender;
        private readonly CRecipientsCollection m_recipients = new CRecipientsCollection();

        public CMessage(MailItem mailItem, QueuedMessageEventSource source, SmtpServer server, TypeActivator typeActivator, IRulesProcessorContext context)
        {
            m_mailItem = mailItem;
            m_source = source;
            m_typeActivator = typeActivator;
            m_sender = new CEmailPerson(mailItem.FromAddress, SenderDN(mailItem.FromAddress, context), UserAddress.EnumAddressType.EA_SENDER, server);
            foreach (EnvelopeRecipient recipient in mailItem.Recipients)
            {
                m_recipients.Add(new CEmailPerson(recipient.Address, string.Empty, UserAddress.EnumAddressType.EA_RECIPIENT, server));
            }
            Body = new CBody(mailItem.Message.Body);
            Attachments = new CAttachmentsCollection(mailItem.Message.Attachments);
        }

        /// <summary>
        /// The sender's distinguished name in the directory; empty when it holds no such user or
        /// can't be asked.
        /// </summary>
        private static string SenderDN(RoutingAddress address, IRulesProcessorContext context)
        {
            UserAdData user = context.Cache.GetUser(new UserAddress(address.ToString(), string.Empty, UserAddress.EnumAddressType.EA_SENDER, UserAddress.EnumUserLocation.ULOC_UNKNOWN), context.AgentLogFile);
            IADValue value = user == null ? null : user.Properties.FindValue(ADPropertyNamesContainer.LdapDistinguishedName);
            return value == null ? string.Empty : value.ToString();
        }

        public IEmailPerson Sender
        {
            get { return m_sender; }
        }

        public IRecipientsCollection Recipients
        {
            get { return m_recipients; }
        }

        public string Subject
        {
            get { return m_mailItem.Message.Subject; }
            set { m_mailItem.Message.Subject = value; }
        }

        public IBody Body { get; private set; }

        public CProcessingTrace ProcessingTrace { get; } = new CProcessingTrace();

        public IAttachmentsCollection Attachments { get; private set; }

        public IProcessedAttachmentsCollection ProcessedAttachments { get; } = new CProcessedAttachmentsCollection();

        public EnumMessageType MessageType
        {
            get { return default(EnumMessageType); }
        }

        public string MessageID
        {
            get { return m_mailItem.Message.MessageId; }
        }

        public DateTime MessageTime
        {
            get { return m_mailItem.Message.Date; }
        }

        public void Reply(CReplyMessageData data)
        {
            throw new NotSupportedException("Replies are not sent by this agent.");
        }

        public void Forward(CForwardMessageData data)
        {
            throw new NotSupportedException("Forwards are not sent by this agent.");
        }

        /// <summary>
        /// Leaves the mail item with nobody to deliver to, through the server's type library.
        /// </summary>
        public void Block()
        {
            m_typeActivator.Activate<IMessageBlocker>(m_source, m_mailItem).Block();
        }

        public void ExpandRecipients(ICollection<IRecipientDesc> recipients)
        {
            throw new NotSupportedException("Recipients are not expanded by this agent.");
        }

        /// <summary>
        /// The body keeps its format: true only when it already has the one asked for.
        /// </summary>
        public bool ChangeBodyFormat(EnumMailFormat targetFormat)
        {
            return Body.Format == targetFormat;
        }

        public void MakeSureBodyContentExists()
        {
        }

        public void RewriteSenderAddress(string address)
        {
            m_mailItem.FromAddress = new RoutingAddress(address);
        }
    }

    public class CEmailPerson : IEmailPerson
    {
        public CEmailPerson(RoutingAddress address, string strDistinguishedName, UserAddress.EnumAddressType type, SmtpServer server)
        {
            Address = new UserAddress(address.ToString(), strDistinguishedName, type,
                server.AddressBook.IsInternal(address) ? UserAddress.EnumUserLocation.ULOC_INTERNAL : UserAddress.EnumUserLocation.ULOC_EXTERNAL);
        }

        public UserAddress Address { get; private set; }
    }

    public class CRecipientsCollection : List<IEmailPerson>, IRecipientsCollection
    {
    }
}
