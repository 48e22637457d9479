// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Email.EmailMessage (not served by any registry).
using System;
using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace Microsoft.Exchange.Data.Transport.Email
{
    /// <summary>
    /// A mail item's message over its MIME tree. Attachments added through Attachments are placed
    /// in the tree when the message is written: inline ones (with a Content-ID) beside an HTML body
    /// in multipart/related, the others in multipart/mixed.
    /// </summary>
    public class EmailMessage
    {
        private readonly MimeMessage m_mime;
        private readonly Body m_body;
        private readonly AttachmentCollection m_attachments;
        private readonly List<MimeEntity> m_added = new List<MimeEntity>();

        internal EmailMessage( MimeMessage mime )
        {
            m_mime = mime;
            m_body = new Body( this );
            m_attachments = new AttachmentCollection( this );
        }

        public string Subject
        {
            get { return m_mime.Subject; }
            set { m_mime.Subject = value; }
        }

        public Body Body { get { return m_body; } }

        public AttachmentCollection Attachments { get { return m_attachments; } }

        /// <summary>The Message-ID header with its angle brackets; null when it is missing.</summary>
        public string MessageId { get { return m_mime.MessageId != null ? "<" + m_mime.MessageId + ">" : null; } }

        /// <summary>The Date header in local time; DateTime.MinValue when it is missing.</summary>
        public DateTime Date
        {
            get
            {
                if ( !m_mime.Headers.Contains( HeaderId.Date ) || m_mime.Date == DateTimeOffset.MinValue )
                    return DateTime.MinValue;
                return m_mime.Date.LocalDateTime;
            }
        }

        /// <summary>Places the added attachments in the tree and writes the message with CRLF line ends.</summary>
        internal void Write( Stream stream )
        {
            foreach ( MimeEntity entity in m_added )
                Place( entity );
            m_added.Clear();

            FormatOptions options = FormatOptions.Default.Clone();
            options.NewLineFormat = NewLineFormat.Dos;
            m_mime.WriteTo( options, stream );
        }

        /// <summary>The part that holds the body and its format; null and None when there is none.</summary>
        internal MimePart FindBody( out BodyFormat format )
        {
            Multipart alternative;
            return FindBody( m_mime.Body, out format, out alternative );
        }

        /// <summary>
        /// The attachments: every leaf of the tree but the body and the body's text alternatives,
        /// then those added and not yet placed.
        /// </summary>
        internal List<MimeEntity> ListAttachments()
        {
            BodyFormat format;
            Multipart alternative;
            MimePart body = FindBody( m_mime.Body, out format, out alternative );
            List<MimeEntity> result = new List<MimeEntity>();
            CollectLeaves( m_mime.Body, result );
            result.Remove( body );
            if ( alternative != null )
                result.RemoveAll( entity => alternative.Contains( entity ) && FormatOf( entity ) != BodyFormat.None );
            result.AddRange( m_added );
            return result;
        }

        internal void AddAttachment( MimeEntity entity )
        {
            m_added.Add( entity );
        }

        internal bool RemoveAttachment( MimeEntity entity )
        {
            if ( m_added.Remove( entity ) )
                return true;
            Multipart parent = ParentOf( m_mime.Body, entity );
            return parent != null && parent.Remove( entity );
        }

        private void Place( MimeEntity entity )
        {
            BodyFormat format;
            MimePart body = FindBody( out format );
            if ( entity.ContentId != null && format == BodyFormat.Html )
            {
                Multipart parent = ParentOf( m_mime.Body, body );
                if ( parent is MultipartRelated && ( (MultipartRelated)parent ).Root == body )
                {
                    parent.Add( entity );
                    return;
                }
                MultipartRelated related = new MultipartRelated();
                related.ContentType.Parameters[ "type" ] = body.ContentType.MimeType;
                Replace( parent, body, related );
                related.Add( body );
                related.Add( entity );
                return;
            }

            Multipart mixed = m_mime.Body as Multipart;
            if ( mixed == null || mixed.ContentType.MediaSubtype.ToLowerInvariant() != "mixed" )
            {
                mixed = new Multipart( "mixed" );
                if ( m_mime.Body != null )
                    mixed.Add( m_mime.Body );
                m_mime.Body = mixed;
            }
            mixed.Add( entity );
        }

        private void Replace( Multipart parent, MimeEntity old, MimeEntity replacement )
        {
            if ( parent == null )
                m_mime.Body = replacement;
            else
                parent[ parent.IndexOf( old ) ] = replacement;
        }

        private static MimePart FindBody( MimeEntity entity, out BodyFormat format, out Multipart alternative )
        {
            format = BodyFormat.None;
            alternative = null;
            MimePart part = entity as MimePart;
            if ( part != null )
            {
                format = FormatOf( part );
                return format != BodyFormat.None ? part : null;
            }

            Multipart multipart = entity as Multipart;
            if ( multipart == null || multipart.Count == 0 )
                return null;

            string subtype = multipart.ContentType.MediaSubtype.ToLowerInvariant();
            if ( subtype == "alternative" )
            {
                // HTML first, then plain text, then RTF
                MimePart best = null;
                foreach ( MimeEntity child in multipart )
                {
                    BodyFormat childFormat;
                    Multipart inner;
                    MimePart found = FindBody( child, out childFormat, out inner );
                    if ( found != null && Rank( childFormat ) > Rank( format ) )
                    {
                        best = found;
                        format = childFormat;
                    }
                }
                alternative = best != null ? multipart : null;
                return best;
            }
            if ( subtype == "related" )
            {
                MultipartRelated related = multipart as MultipartRelated;
                return FindBody( related != null ? related.Root : multipart[ 0 ], out format, out alternative );
            }
            foreach ( MimeEntity child in multipart )
            {
                if ( child.IsAttachment )
                    continue;
                MimePart found = FindBody( child, out format, out alternative );
                if ( found != null )
                    return found;
            }
            return null;
        }

        private static int Rank( BodyFormat format )
        {
            switch ( format )
            {
                case BodyFormat.Html: return 3;
                case BodyFormat.Text: return 2;
                case BodyFormat.Rtf: return 1;
                default: return 0;
            }
        }

        private static BodyFormat FormatOf( MimeEntity entity )
        {
            switch ( entity.ContentType.MimeType.ToLowerInvariant() )
            {
                case "text/html": return BodyFormat.Html;
                case "text/plain": return BodyFormat.Text;
                case "text/rtf":
                case "application/rtf": return BodyFormat.Rtf;
                default: return BodyFormat.None;
            }
        }

        private static void CollectLeaves( MimeEntity entity, List<MimeEntity> leaves )
        {
            Multipart multipart = entity as Multipart;
            if ( multipart != null )
            {
                foreach ( MimeEntity child in multipart )
                    CollectLeaves( child, leaves );
            }
            else if ( entity != null )
            {
                leaves.Add( entity );
            }
        }

        private static Multipart ParentOf( MimeEntity root, MimeEntity entity )
        {
            Multipart multipart = root as Multipart;
            if ( multipart == null )
                return null;
            if ( multipart.Contains( entity ) )
                return multipart;
            foreach ( MimeEntity child in multipart )
            {
                Multipart parent = ParentOf( child, entity );
                if ( parent != null )
                    return parent;
            }
            return null;
        }
    }
}
