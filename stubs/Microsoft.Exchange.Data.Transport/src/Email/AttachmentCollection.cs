// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Email.AttachmentCollection (not served by any registry).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Microsoft.Exchange.Data.Transport.Email
{
    /// <summary>
    /// The message's attachments: every MIME leaf but the body and its text alternatives, inline
    /// parts (such as related images) included.
    /// </summary>
    public class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly EmailMessage m_message;

        internal AttachmentCollection( EmailMessage message )
        {
            m_message = message;
        }

        public int Count { get { return m_message.ListAttachments().Count; } }

        public Attachment this[ int index ] { get { return new Attachment( m_message.ListAttachments()[ index ] ); } }

        /// <summary>
        /// Adds an empty attachment whose content type follows from the file name's extension;
        /// write its content through GetContentWriteStream().
        /// </summary>
        public Attachment Add( string fileName )
        {
            MimePart part = new MimePart( ContentType.Parse( MimeTypes.GetMimeType( fileName ) ) );
            part.Content = new MimeContent( new MemoryStream() );
            part.ContentTransferEncoding = ContentEncoding.Base64;
            part.FileName = fileName;
            m_message.AddAttachment( part );
            return new Attachment( part );
        }

        public bool Remove( Attachment attachment )
        {
            return m_message.RemoveAttachment( attachment.Entity );
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            return m_message.ListAttachments().Select( entity => new Attachment( entity ) ).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
