using System.IO;
using System.Text;
using ER.Shared.Common;
using ER.Shared.RulesProcessor;
using Microsoft.Exchange.Data.Transport.Email;

namespace Agent
{
    /// <summary>
    /// The message body in its own format and charset.
    /// </summary>
    public class CBody : IBody
    {
        private readonly Body m_body;

        public CBody(Body body)
        {
            m_body = body;
        }

        /// <summary>
        /// The body's charset; UTF-8 when it names none or one this machine does not know.
        /// </summary>
        public Encoding EncodingFormat
        {
            get
            {
                try
                {
                    return string.IsNullOrEmpty(m_body.CharsetName) ? Encoding.UTF8 : Encoding.GetEncoding(m_body.CharsetName);
                }
                catch (System.ArgumentException)
                {
                    return Encoding.UTF8;
                }
            }
        }

        public EnumMailFormat Format
        {
            get
            {
                switch (m_body.BodyFormat)
                {
                    case BodyFormat.Html: return EnumMailFormat.HTML;
                    case BodyFormat.Rtf: return EnumMailFormat.RTF;
                    default: return EnumMailFormat.PlainText;
                }
            }
        }

        public Stream GetContentReadStream()
        {
            return m_body.GetContentReadStream();
        }

        /// <summary>
        /// An empty charset keeps the body's own.
        /// </summary>
        public Stream GetContentWriteStream(string strCharset)
        {
            return string.IsNullOrEmpty(strCharset) ? m_body.GetContentWriteStream() : m_body.GetContentWriteStream(strCharset);
        }
    }
}
