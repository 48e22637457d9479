/*
 * Loads HTML like its base document, then records where the message body begins and ends. The
 * start is the first opening body tag; the end is that tag's closing peer or, when there is none,
 * a closing body tag found by scanning from the back. Load resets both properties on every call,
 * so a document with no body tag leaves the start null.
 */
using ER.Shared.HtmlDom;
using ER.Shared.Html;
using ER.Shared.RulesProcessor.Html;

namespace ER.Shared.RulesProcessor.Actions
{
    class CHtmlDocumentEx : CHtmlDocument
    {
        private CHtmlFragmentTagEx m_tagMessageStart;
        private CHtmlFragmentTagEx m_tagMessageEnd;

        public CHtmlDocumentEx() : base()
        {
		  
		}

        internal CHtmlFragmentTagEx MessageStartTag
        {
            get { return m_tagMessageStart; }
        }

        internal CHtmlFragmentTagEx MessageEndTag
        {
            get { return m_tagMessageEnd; }
        }

        public override void Load(string strHtml)
        {
            m_tagMessageStart = null;
            m_tagMessageEnd = null;
            
            base.Load(strHtml);

            // Walks the fragments the base Load produced, in document order. Only opening body-tag
            // fragments count, and the first one ends the scan.
            foreach (ITextFragment fragment in this)
            {
                CHtmlFragmentTagBody tag = fragment as CHtmlFragmentTagBody;
                if (tag != null)
                {
                    if (tag.TagType == EnumTagType.OpeningTag)
                    {
                        m_tagMessageStart = tag;
                        break;
                    }
                }
            }
            if (m_tagMessageStart != null)
            {
                m_tagMessageEnd = m_tagMessageStart.ClosingPeerTag;
            }
            // When there is no closing peer, the scan runs from the end and stops at the first
            // body closing tag it meets, so the last one in the document wins.
            if (m_tagMessageEnd == null)
            {
                for (int i = this.Count - 1; i >= 0; i-- )
                {
                    CHtmlFragmentTagBody tag = this[i] as CHtmlFragmentTagBody;
                    if (tag != null)
                    {
                        if (tag.TagType == EnumTagType.ClosingTag)
                        {
                            m_tagMessageEnd = tag;
                            break;
                        }
                    }
                }
            }
        }
    }
}
