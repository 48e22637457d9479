using System;
using System.Collections.Generic;
using System.Text;

namespace ER.Shared.Html
{
    /// <summary>
    /// HTML as a tree of elements and leaves. Its text is the text runs with entities decoded, in
    /// document order; RemoveText cuts a range of that text out of the HTML. GetHtml gives back
    /// untouched parts as they were written.
    /// </summary>
    public class CHtmlTree
    {
        private string m_strHtml;
        private List<CHtmlTreeNode> m_nodes = new List<CHtmlTreeNode>();

        public CHtmlTree(string strHtml)
        {
            m_strHtml = strHtml;
        }

        public List<CHtmlTreeNode> Nodes
        {
            get { return m_nodes; }
        }

        public void BuildTree()
        {
            m_nodes = new List<CHtmlTreeNode>();
            Build(CHtmlTokenizer.Parse(m_strHtml), 0, null, m_nodes);
        }

        public string GetText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CEntry entry in Flatten())
            {
                sb.Append(entry.Node.GetText(new List<int>()));
            }
            return sb.ToString();
        }

        public string GetHtml()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CHtmlTreeNode node in m_nodes)
            {
                node.WriteHtml(sb);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Removes the text from iStart (a position in GetText) for iLength characters. The
        /// unchangeable tags (images...) listed in precedingTags and followingTags are removed too
        /// when they stand, in that order and with only white space or breaks between, right before
        /// and right after the range (they are matched by tag name). With bTrim, the breaks and
        /// white space inside the range and the elements left empty by the removal go as well.
        /// </summary>
        public void RemoveText(int iStart, int iLength, bool bTrim, List<CHtmlTag> precedingTags, List<CHtmlTag> followingTags)
        {
            List<CEntry> entries = Flatten();
            HashSet<CHtmlTreeNode> touched = new HashSet<CHtmlTreeNode>();
            HashSet<CHtmlTreeNode> drop = new HashSet<CHtmlTreeNode>();
            int iFirst = -1;
            int iLast = -1;
            int iPos = 0;
            for (int i = 0; i < entries.Count; i++)
            {
                List<int> offsets = new List<int>();
                string strText = entries[i].Node.GetText(offsets);
                int iFrom = Math.Max(iStart, iPos);
                int iTo = Math.Min(iStart + iLength, iPos + strText.Length);
                if (iFrom < iTo)
                {
                    CHtmlFragmentText fragment = (CHtmlFragmentText)entries[i].Node.Fragment;
                    int iRawFrom = offsets[iFrom - iPos];
                    fragment.Value = fragment.Value.Remove(iRawFrom, offsets[iTo - iPos] - iRawFrom);
                    touched.Add(entries[i].Node);
                    iFirst = iFirst < 0 ? i : iFirst;
                    iLast = i;
                }
                iPos += strText.Length;
            }
            if (iFirst < 0)
            {
                return;
            }

            for (int i = (precedingTags == null ? 0 : precedingTags.Count) - 1; i >= 0; i--)
            {
                int k = iFirst - 1;
                while (k >= 0 && IsSkippable(entries[k].Node))
                {
                    k--;
                }
                if (k < 0 || !Matches(entries[k].Node, precedingTags[i]))
                {
                    break;
                }
                drop.Add(entries[k].Node);
                iFirst = k;
            }
            for (int i = 0; followingTags != null && i < followingTags.Count; i++)
            {
                int k = iLast + 1;
                while (k < entries.Count && IsSkippable(entries[k].Node))
                {
                    k++;
                }
                if (k >= entries.Count || !Matches(entries[k].Node, followingTags[i]))
                {
                    break;
                }
                drop.Add(entries[k].Node);
                iLast = k;
            }

            if (bTrim)
            {
                for (int i = iFirst; i <= iLast; i++)
                {
                    CHtmlTreeNode node = entries[i].Node;
                    if (!(node is CHtmlTreeNodeTag && ((CHtmlTreeNodeTag)node).OpeningTag.Fragment.ClosingPeerTag != null) && IsSkippable(node))
                    {
                        drop.Add(node);
                    }
                }
            }
            Prune(m_nodes, touched, drop, bTrim);
        }

        #region Private methods

        private class CEntry
        {
            public CHtmlTreeNode Node;
            public List<CHtmlTreeNode> Parent;
        }

        private static int Build(List<ITextFragment> fragments, int i, CHtmlFragmentTagEx stopAt, List<CHtmlTreeNode> nodes)
        {
            while (i < fragments.Count)
            {
                ITextFragment fragment = fragments[i++];
                if (fragment == stopAt)
                {
                    break;
                }
                CHtmlFragmentTagEx tag = fragment as CHtmlFragmentTagEx;
                if (tag != null && tag.TagType == EnumTagType.OpeningTag)
                {
                    CHtmlTreeNodeTag node = new CHtmlTreeNodeTag(tag);
                    nodes.Add(node);
                    if (tag.ClosingPeerTag != null)
                    {
                        i = Build(fragments, i, tag.ClosingPeerTag, node.Nodes);
                    }
                }
                else
                {
                    nodes.Add(new CHtmlTreeNode(fragment));
                }
            }
            return i;
        }

        /// <summary>
        /// Every node in document order (an element before what it holds), with its parent list.
        /// </summary>
        private List<CEntry> Flatten()
        {
            List<CEntry> entries = new List<CEntry>();
            Flatten(m_nodes, entries);
            return entries;
        }

        private static void Flatten(List<CHtmlTreeNode> nodes, List<CEntry> entries)
        {
            foreach (CHtmlTreeNode node in nodes)
            {
                entries.Add(new CEntry { Node = node, Parent = nodes });
                CHtmlTreeNodeTag tagNode = node as CHtmlTreeNodeTag;
                if (tagNode != null)
                {
                    Flatten(tagNode.Nodes, entries);
                }
            }
        }

        /// <summary>
        /// What may stand between the removed text and the tags removed with it: white space,
        /// markup, breaks, and tags that show nothing themselves.
        /// </summary>
        private static bool IsSkippable(CHtmlTreeNode node)
        {
            return !CHtmlTreeHelpers.IsUnchangableNode(node);
        }

        private static bool Matches(CHtmlTreeNode node, CHtmlTag tag)
        {
            CHtmlTreeNodeTag tagNode = node as CHtmlTreeNodeTag;
            return tagNode != null && string.Compare(tagNode.OpeningTag.Name, tag.Name, true) == 0;
        }

        /// <summary>
        /// Drops the nodes to drop; with bTrim also the elements that held a touched or dropped
        /// node and hold nothing unchangeable any more (html, head and body stay). Returns whether
        /// the list held a touched or dropped node.
        /// </summary>
        private static bool Prune(List<CHtmlTreeNode> nodes, HashSet<CHtmlTreeNode> touched, HashSet<CHtmlTreeNode> drop, bool bTrim)
        {
            bool bTouched = false;
            foreach (CHtmlTreeNode node in nodes.ToArray())
            {
                CHtmlTreeNodeTag tagNode = node as CHtmlTreeNodeTag;
                if (drop.Contains(node))
                {
                    nodes.Remove(node);
                    bTouched = true;
                    continue;
                }
                bTouched |= touched.Contains(node);
                if (tagNode != null && Prune(tagNode.Nodes, touched, drop, bTrim))
                {
                    bTouched = true;
                    string strName = tagNode.OpeningTag.Name.ToLowerInvariant();
                    if (bTrim && strName != "html" && strName != "head" && strName != "body" && !HasContent(tagNode))
                    {
                        nodes.Remove(node);
                    }
                }
            }
            return bTouched;
        }

        private static bool HasContent(CHtmlTreeNodeTag tagNode)
        {
            foreach (CHtmlTreeNode node in tagNode.Nodes)
            {
                if (CHtmlTreeHelpers.IsUnchangableNode(node) || (node is CHtmlTreeNodeTag && HasContent((CHtmlTreeNodeTag)node)))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
