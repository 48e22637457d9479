// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Email.Attachment (not served by any registry).
using System.IO;
using MimeKit;

namespace Microsoft.Exchange.Data.Transport.Email
{
    /// <summary>One attachment: a MIME part, or an attached message (message/rfc822).</summary>
    public class Attachment
    {
        private readonly MimeEntity m_entity;

        internal Attachment( MimeEntity entity )
        {
            m_entity = entity;
        }

        internal MimeEntity Entity { get { return m_entity; } }

        /// <summary>The Content-Disposition file name, else the Content-Type name; null when neither is there.</summary>
        public string FileName
        {
            get
            {
                if ( m_entity.ContentDisposition != null && m_entity.ContentDisposition.FileName != null )
                    return m_entity.ContentDisposition.FileName;
                return m_entity.ContentType.Name;
            }
        }

        /// <summary>The Content-ID without its angle brackets; setting it makes the attachment inline.</summary>
        public string ContentId
        {
            get { return m_entity.ContentId; }
            set
            {
                m_entity.ContentId = value;
                if ( m_entity.ContentDisposition == null )
                    m_entity.ContentDisposition = new ContentDisposition( ContentDisposition.Inline );
                else
                    m_entity.ContentDisposition.Disposition = ContentDisposition.Inline;
            }
        }

        /// <summary>The content with its transfer encoding undone (an attached message as MIME).</summary>
        public Stream GetContentReadStream()
        {
            MessagePart message = m_entity as MessagePart;
            if ( message == null )
                return ContentWriteStream.Read( m_entity as MimePart );
            MemoryStream content = new MemoryStream();
            if ( message.Message != null )
                message.Message.WriteTo( content );
            content.Position = 0;
            return content;
        }

        /// <summary>What is written replaces the content when the stream is closed (an added attachment).</summary>
        public Stream GetContentWriteStream()
        {
            return new ContentWriteStream( (MimePart)m_entity, null );
        }
    }
}
