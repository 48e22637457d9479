using System;
using System.Collections.Generic;

using ER.Shared.RulesProcessor.Trace;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor
{
    public interface IMessage
    {

        IEmailPerson Sender
        {
            get;
        }

        IRecipientsCollection Recipients
        {
            get;
        }


        string Subject
        {
            get;
            set;
        }

        /// <summary>
        /// Body content can change format, so callers should reread it after ChangeBodyFormat or
        /// MakeSureBodyContentExists.
        /// </summary>
        IBody Body
        {
            get;
        }

        CProcessingTrace ProcessingTrace
        {
            get;
        }

        IAttachmentsCollection Attachments
        {
            get;
        }

        /// <summary>
        /// Attachments already handled during processing, kept apart from the message's own
        /// Attachments collection.
        /// </summary>
        IProcessedAttachmentsCollection ProcessedAttachments
        {
            get;
        }

        EnumMessageType MessageType
        {
            get;
        }

        /// <summary>
        /// ID of the original message received from exchange and processed
        /// ID of a new message created as a result of processing (forwarded message)
        /// </summary>
        string MessageID
        {
            get;
        }

		/// <summary>
		/// exchange server time the message was created or modified for the last time
		/// </summary>
		DateTime MessageTime
		{
			get;
		}


		/// <summary>
		/// Reply, Forward and Block act on the message as a whole; each takes effect through the
		/// implementation, not through these properties.
		/// </summary>
		void Reply(CReplyMessageData data);


		void Forward(CForwardMessageData data);

		void Block();

        /// <summary>
        /// adds addresses from all LDAP-based recipients to the target message
        /// </summary>
        /// <param name="recipients"></param>
        void ExpandRecipients(ICollection<IRecipientDesc> recipients);

        /// <summary>
        /// changes the mail format of the message body, if possible
        /// </summary>
        /// <remarks>Note: currently, the usage is limited 
        /// (invalid combinations are ignored without generating an error). 
        /// The function fails if:
        /// - attempted to change to HTML and the body is empty
        /// </remarks>
        /// <param name="targetFormat">format to change to</param>
        /// <returns>true if the target format matches the one from the message body at the time the function returns; otherwise false</returns>
        bool ChangeBodyFormat(EnumMailFormat targetFormat);

        void MakeSureBodyContentExists();


        /// <summary>
        /// Replaces the sender address on the message being processed; Sender reflects the
        /// implementation's handling of it.
        /// </summary>
        void RewriteSenderAddress(string address);
        
    }
}
