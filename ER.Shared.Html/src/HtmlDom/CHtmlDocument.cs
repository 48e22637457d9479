using System.Collections;
using System.Collections.Generic;
using System.Text;
using ER.Shared.Html;

namespace ER.Shared.HtmlDom
{
    /// <summary>
    /// An HTML document as a flat list of fragments (text, tags, markup). Fragments can be inserted
    /// around others; ToString joins all Values, so untouched parts come back as they were loaded.
    /// </summary>
    public class CHtmlDocument : IEnumerable<ITextFragment>
    {
        private List<ITextFragment> m_fragments = new List<ITextFragment>();

        public CHtmlDocument()
        {
        }

        public virtual void Load(string strHtml)
        {
            m_fragments = CHtmlTokenizer.Parse(strHtml);
        }

        public int Count
        {
            get { return m_fragments.Count; }
        }

        public ITextFragment this[int index]
        {
            get { return m_fragments[index]; }
        }

        public int IndexOf(ITextFragment fragment)
        {
            return m_fragments.IndexOf(fragment);
        }

        /// <summary>
        /// The fragments from index iFrom to index iTo, both included; empty when iTo &lt; iFrom.
        /// </summary>
        public List<ITextFragment> Subfragments(int iFrom, int iTo)
        {
            if (iTo < iFrom)
            {
                return new List<ITextFragment>();
            }
            return m_fragments.GetRange(iFrom, iTo - iFrom + 1);
        }

        public ITextFragment InsertAfter(ITextFragment anchor, ITextFragment fragment)
        {
            m_fragments.Insert(m_fragments.IndexOf(anchor) + 1, fragment);
            return fragment;
        }

        public ITextFragment InsertBefore(ITextFragment anchor, ITextFragment fragment)
        {
            m_fragments.Insert(m_fragments.IndexOf(anchor), fragment);
            return fragment;
        }

        public IEnumerator<ITextFragment> GetEnumerator()
        {
            return m_fragments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (ITextFragment fragment in m_fragments)
            {
                sb.Append(fragment.Value);
            }
            return sb.ToString();
        }
    }
}
