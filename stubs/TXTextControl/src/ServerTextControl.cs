// Stand-in for TXTextControl.ServerTextControl and Selection, from a commercial server text control
// library that no registry serves; only the members the code calls. It holds plain text with
// fields; RTF is read through C2TextProcessingEx and RTF -> HTML is handed on to RtfPipe.
using System;
using System.IO;
using System.Text;
using System.Xml;
using C2TextProcessingEx;

namespace TXTextControl
{
    /// <summary>
    /// A text document with fields, loaded and saved as strings. RTF loaded into an empty control
    /// is kept as it was (so saving it as RTF or HTML keeps its formatting) until the text is
    /// changed; the control otherwise writes its text as plain paragraphs of RTF, fields as their
    /// text.
    /// </summary>
    public class ServerTextControl : IDisposable
    {
        private StringBuilder m_text = new StringBuilder();
        private string m_strRtf;
        private TextFieldCollection m_fields;
        private Selection m_selection;

        public ServerTextControl(string licenseKey)
        {
            m_fields = new TextFieldCollection(this);
            m_selection = new Selection(this);
            InputPosition = new InputPosition(0);
        }

        public void Create()
        {
        }

        public void Dispose()
        {
        }

        public void ResetContents()
        {
            m_text.Clear();
            m_fields.m_fields.Clear();
            m_strRtf = null;
            m_selection.Start = 0;
            m_selection.Length = 0;
        }

        public string Text
        {
            get { return m_text.ToString(); }
            set
            {
                ResetContents();
                Replace(0, 0, value ?? string.Empty);
            }
        }

        public InputPosition InputPosition { get; set; }

        public TextFieldCollection TextFields
        {
            get { return m_fields; }
        }

        public Selection Selection
        {
            get { return m_selection; }
        }

        public void Load(string data, StringStreamType type)
        {
            ResetContents();
            Insert(0, data, type);
        }

        public void Save(out string data, StringStreamType type)
        {
            Save(out data, type, new SaveSettings());
        }

        public void Save(out string data, StringStreamType type, SaveSettings settings)
        {
            if (type == StringStreamType.InternalUnicodeFormat)
            {
                data = SaveInternal();
            }
            else if (type == StringStreamType.RichTextFormat)
            {
                data = SaveRtf();
            }
            else
            {
                data = "<html><body>" + RtfPipe.Rtf.ToHtml(SaveRtf()) + "</body></html>";
            }
        }

        /// <summary>
        /// Replaces a run of text. A field whose run is exactly the one replaced keeps the new
        /// text, a field text is inserted into grows; other fields the run overlaps are dropped,
        /// and those after it move.
        /// </summary>
        internal void Replace(int iStart, int iLength, string strText)
        {
            m_text.Remove(iStart, iLength).Insert(iStart, strText);
            m_strRtf = null;
            int iDelta = strText.Length - iLength;
            foreach (TextField field in m_fields.m_fields.ToArray())
            {
                if (field.m_iStart == iStart && field.m_iLength == iLength)
                {
                    field.m_iLength += iDelta;
                }
                else if (field.m_iStart >= iStart + iLength)
                {
                    field.m_iStart += iDelta;
                }
                else if (field.m_iStart + field.m_iLength <= iStart)
                {
                }
                else if (iLength == 0)
                {
                    field.m_iLength += iDelta;
                }
                else
                {
                    m_fields.m_fields.Remove(field);
                    field.m_control = null;
                }
            }
        }

        /// <summary>
        /// Inserts a document given as a string at a text position.
        /// </summary>
        internal void Insert(int iPosition, string data, StringStreamType type)
        {
            bool bEmpty = m_text.Length == 0;
            if (type == StringStreamType.RichTextFormat)
            {
                Replace(iPosition, 0, new CRtfProcessorEx(Encoding.UTF8.GetBytes(data), Encoding.UTF8.CodePage).GetText());
                m_strRtf = bEmpty ? data : null;
                return;
            }
            if (type != StringStreamType.InternalUnicodeFormat)
            {
                throw new NotSupportedException("Loading " + type + " is not supported.");
            }

            using (XmlReader reader = XmlReader.Create(new StringReader(data)))
            {
                reader.MoveToContent();
                reader.Read();
                while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        TextField field = new TextField();
                        field.ID = int.Parse(reader.GetAttribute("id"));
                        field.Name = reader.GetAttribute("name");
                        field.Text = reader.ReadElementContentAsString();
                        InputPosition = new InputPosition(iPosition);
                        m_fields.Add(field);
                        iPosition += field.Length;
                    }
                    else
                    {
                        Replace(iPosition, 0, reader.Value);
                        iPosition += reader.Value.Length;
                        reader.Read();
                    }
                }
            }
        }

        private string SaveInternal()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, NewLineHandling = NewLineHandling.Entitize };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("document");
                int iPosition = 0;
                foreach (TextField field in m_fields.m_fields)
                {
                    writer.WriteString(m_text.ToString(iPosition, field.m_iStart - iPosition));
                    writer.WriteStartElement("field");
                    writer.WriteAttributeString("id", field.ID.ToString());
                    writer.WriteAttributeString("name", field.Name ?? string.Empty);
                    writer.WriteString(field.Text);
                    writer.WriteEndElement();
                    iPosition = field.m_iStart + field.m_iLength;
                }
                writer.WriteString(m_text.ToString(iPosition, m_text.Length - iPosition));
                writer.WriteEndElement();
            }
            return sb.ToString();
        }

        private string SaveRtf()
        {
            if (m_strRtf != null)
            {
                return m_strRtf;
            }

            StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}\\pard\\f0\\fs20 ");
            foreach (char ch in m_text.ToString())
            {
                if (ch == '\\' || ch == '{' || ch == '}')
                    sb.Append('\\').Append(ch);
                else if (ch == '\n')
                    sb.Append("\\par\r\n");
                else if (ch == '\t')
                    sb.Append("\\tab ");
                else if (ch > 127)
                    sb.Append("\\u").Append((short)ch).Append('?');
                else if (ch != '\r')
                    sb.Append(ch);
            }
            return sb.Append("}").ToString();
        }
    }

    /// <summary>
    /// The selected run of a control's text (Start from 0).
    /// </summary>
    public class Selection
    {
        private ServerTextControl m_control;

        internal Selection(ServerTextControl control)
        {
            m_control = control;
        }

        public int Start { get; set; }

        public int Length { get; set; }

        /// <summary>
        /// Setting the text replaces the selection; the selection then is empty, after the text.
        /// </summary>
        public string Text
        {
            get { return m_control.Text.Substring(Start, Length); }
            set
            {
                m_control.Replace(Start, Length, value ?? string.Empty);
                Start += (value ?? string.Empty).Length;
                Length = 0;
            }
        }

        /// <summary>
        /// Replaces the selection with a document given as a string.
        /// </summary>
        public void Load(string data, StringStreamType type)
        {
            m_control.Replace(Start, Length, string.Empty);
            Length = 0;
            m_control.Insert(Start, data, type);
        }
    }
}
