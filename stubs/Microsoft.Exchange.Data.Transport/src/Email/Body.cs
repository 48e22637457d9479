// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Email.Body (not served by any registry).
using System;
using System.IO;
using MimeKit;

namespace Microsoft.Exchange.Data.Transport.Email
{
    /// <summary>
    /// The message's body part: in multipart/alternative the HTML part, else the plain-text one,
    /// else an RTF one (text/rtf or application/rtf); the root of multipart/related; the first
    /// non-attachment body part of any other multipart; a single-part message's only part.
    /// </summary>
    public class Body
    {
        private readonly EmailMessage m_message;

        internal Body( EmailMessage message )
        {
            m_message = message;
        }

        public BodyFormat BodyFormat
        {
            get
            {
                BodyFormat format;
                m_message.FindBody( out format );
                return format;
            }
        }

        /// <summary>The part's charset parameter, us-ascii when it has none; null when there is no body.</summary>
        public string CharsetName
        {
            get
            {
                BodyFormat format;
                MimePart part = m_message.FindBody( out format );
                if ( part == null )
                    return null;
                return part.ContentType.Charset ?? "us-ascii";
            }
        }

        /// <summary>The content as bytes in CharsetName, its transfer encoding undone (RTF bodies: the RTF).</summary>
        public Stream GetContentReadStream()
        {
            BodyFormat format;
            return ContentWriteStream.Read( m_message.FindBody( out format ) );
        }

        /// <summary>What is written replaces the content when the stream is closed, in the body's charset.</summary>
        public Stream GetContentWriteStream()
        {
            return GetContentWriteStream( null );
        }

        /// <summary>
        /// What is written replaces the content when the stream is closed, as bytes in the given
        /// charset, which the part's Content-Type then names.
        /// </summary>
        public Stream GetContentWriteStream( string charsetName )
        {
            BodyFormat format;
            MimePart part = m_message.FindBody( out format );
            if ( part == null )
                throw new InvalidOperationException( "The message has no body" );
            return new ContentWriteStream( part, charsetName );
        }
    }

    /// <summary>Collects what is written and puts it into a MIME part as its content when closed.</summary>
    internal class ContentWriteStream : MemoryStream
    {
        private readonly MimePart m_part;
        private readonly string m_charsetName;
        private bool m_closed;

        /// <summary>A part's decoded content; an empty stream for no part or no content.</summary>
        internal static Stream Read( MimePart part )
        {
            MemoryStream content = new MemoryStream();
            if ( part != null && part.Content != null )
                part.Content.DecodeTo( content );
            content.Position = 0;
            return content;
        }

        internal ContentWriteStream( MimePart part, string charsetName )
        {
            m_part = part;
            m_charsetName = charsetName;
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && !m_closed )
            {
                m_closed = true;
                m_part.Content = new MimeContent( new MemoryStream( ToArray() ) );
                if ( m_charsetName != null )
                    m_part.ContentType.Charset = m_charsetName;
                ContentEncoding encoding = m_part.ContentTransferEncoding;
                if ( encoding != ContentEncoding.Base64 && encoding != ContentEncoding.QuotedPrintable )
                    m_part.ContentTransferEncoding = m_part.GetBestEncoding( EncodingConstraint.SevenBit );
            }
            base.Dispose( disposing );
        }
    }
}
