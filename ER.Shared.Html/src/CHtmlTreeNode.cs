using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ER.Shared.Html
{
    /// <summary>
    /// A tag as it stands in the source.
    /// </summary>
    public class CHtmlTag
    {
        internal CHtmlTag(CHtmlFragmentTagEx fragment)
        {
            Fragment = fragment;
        }

        internal CHtmlFragmentTagEx Fragment { get; private set; }

        internal string Name
        {
            get { return Fragment.TagName; }
        }
    }

    /// <summary>
    /// A leaf of the tree: a text run, or markup that holds no text.
    /// </summary>
    public class CHtmlTreeNode
    {
        private static readonly Regex m_regexEntity = new Regex(@"&(#[0-9]+|#[xX][0-9a-fA-F]+|[a-zA-Z][a-zA-Z0-9]*);");

        internal CHtmlTreeNode(ITextFragment fragment)
        {
            Fragment = fragment;
        }

        internal ITextFragment Fragment { get; private set; }

        internal bool IsText
        {
            get { return Fragment is CHtmlFragmentText; }
        }

        internal virtual void WriteHtml(StringBuilder sb)
        {
            sb.Append(Fragment.Value);
        }

        /// <summary>
        /// The text with entities decoded; offsets[i] is where the i-th character starts in the
        /// source text, offsets[text.Length] is the source length.
        /// </summary>
        internal string GetText(List<int> offsets)
        {
            StringBuilder sb = new StringBuilder();
            if (!IsText)
            {
                offsets.Add(0);
                return string.Empty;
            }

            string strRaw = Fragment.Value;
            int i = 0;
            while (i < strRaw.Length)
            {
                Match m = strRaw[i] == '&' ? m_regexEntity.Match(strRaw, i) : null;
                string strDecoded = (m != null && m.Success && m.Index == i) ? WebUtility.HtmlDecode(m.Value) : null;
                if (strDecoded != null && strDecoded != m.Value)
                {
                    foreach (char ch in strDecoded)
                    {
                        sb.Append(ch);
                        offsets.Add(i);
                    }
                    i += m.Length;
                }
                else
                {
                    sb.Append(strRaw[i]);
                    offsets.Add(i);
                    i++;
                }
            }
            offsets.Add(strRaw.Length);
            return sb.ToString();
        }
    }

    /// <summary>
    /// An element: its opening tag, the nodes inside it and, when it is closed, its closing tag.
    /// A void or unclosed tag has no nodes.
    /// </summary>
    public class CHtmlTreeNodeTag : CHtmlTreeNode
    {
        private List<CHtmlTreeNode> m_nodes = new List<CHtmlTreeNode>();

        internal CHtmlTreeNodeTag(CHtmlFragmentTagEx fragment)
            : base(fragment)
        {
            OpeningTag = new CHtmlTag(fragment);
        }

        public CHtmlTag OpeningTag { get; private set; }

        public List<CHtmlTreeNode> Nodes
        {
            get { return m_nodes; }
        }

        internal override void WriteHtml(StringBuilder sb)
        {
            sb.Append(Fragment.Value);
            foreach (CHtmlTreeNode node in m_nodes)
            {
                node.WriteHtml(sb);
            }
            CHtmlFragmentTagEx closing = OpeningTag.Fragment.ClosingPeerTag;
            if (closing != null)
            {
                sb.Append(closing.Value);
            }
        }
    }

    public static class CHtmlTreeHelpers
    {
        private static readonly HashSet<string> m_unchangableTags = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "img", "hr", "input", "object", "embed", "iframe"
        };

        /// <summary>
        /// True for what shows on its own: text that is not only white space, and tags such as img
        /// and hr.
        /// </summary>
        public static bool IsUnchangableNode(CHtmlTreeNode node)
        {
            CHtmlTreeNodeTag tagNode = node as CHtmlTreeNodeTag;
            if (tagNode != null)
            {
                return m_unchangableTags.Contains(tagNode.OpeningTag.Name);
            }
            return node.IsText && node.GetText(new List<int>()).Trim(' ', '\t', '\r', '\n', '\u00a0').Length > 0;
        }
    }
}
