namespace ER.Shared.Html
{
    public enum EnumTagType
    {
        OpeningTag,
        ClosingTag
    }

    /// <summary>
    /// Text between tags, as it stands in the source (entities not decoded).
    /// </summary>
    public class CHtmlFragmentText : ITextFragment
    {
        private string m_strValue;

        /// <param name="iStart">Offset of the text in the source it was read from.</param>
        /// <param name="iLength">Length of the text in that source.</param>
        public CHtmlFragmentText(string strValue, int iStart, int iLength)
        {
            m_strValue = strValue;
        }

        public string Value
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }
    }

    /// <summary>
    /// A comment, doctype, processing instruction or the raw content of a script or style
    /// element: kept as written, never text.
    /// </summary>
    internal class CHtmlFragmentMarkup : ITextFragment
    {
        public CHtmlFragmentMarkup(string strValue)
        {
            Value = strValue;
        }

        public string Value { get; private set; }
    }

    /// <summary>
    /// An opening or closing tag. An opening tag whose element is closed later in the source has
    /// that closing tag as ClosingPeerTag; void, self-closed and unclosed tags have none.
    /// </summary>
    public class CHtmlFragmentTagEx : ITextFragment
    {
        private string m_strValue;
        private string m_strTagName;
        private EnumTagType m_tagType;

        internal CHtmlFragmentTagEx(string strValue, string strTagName, EnumTagType tagType)
        {
            m_strValue = strValue;
            m_strTagName = strTagName;
            m_tagType = tagType;
        }

        public string Value
        {
            get { return m_strValue; }
        }

        public string TagName
        {
            get { return m_strTagName; }
        }

        public EnumTagType TagType
        {
            get { return m_tagType; }
        }

        public CHtmlFragmentTagEx ClosingPeerTag { get; internal set; }
    }

    /// <summary>
    /// A body tag, opening or closing.
    /// </summary>
    public class CHtmlFragmentTagBody : CHtmlFragmentTagEx
    {
        internal CHtmlFragmentTagBody(string strValue, string strTagName, EnumTagType tagType)
            : base(strValue, strTagName, tagType)
        {
        }
    }

    /// <summary>
    /// An img tag.
    /// </summary>
    public class CHtmlFragmentTagImg : CHtmlFragmentTagEx
    {
        internal CHtmlFragmentTagImg(string strValue, string strTagName, EnumTagType tagType)
            : base(strValue, strTagName, tagType)
        {
        }
    }
}
