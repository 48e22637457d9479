/*
 * Turns a piece of source HTML into the decoded text that CHtmlTree gives for it and into two
 * lists of unchangeable tags. One list holds the tags met before its first unchangeable leaf, the
 * other the tags after its last one. CHtmlProcessor hands these lists to CHtmlTree.RemoveText as
 * the tags to remove around the text. ProcessContent must run before Text is set; the lists exist
 * from construction but stay empty until then.
 */
using System.Collections.Generic;

using C2Common;
using ER.Shared.Html;
using ER.Shared.RulesProcessor.Text;


namespace ER.Shared.RulesProcessor.Html
{
    public class CHtmlContentDesc
    {
        private string m_strText;
        private string m_strHtml;
        private List<CHtmlTag> m_precedingTags;
        private List<CHtmlTag> m_followingTags;
        private bool m_bFirstTextFound;

        public string Text
        {
            get { return m_strText; }
        }
        public List<CHtmlTag> PrecedingTags
        {
            get { return m_precedingTags; }
        }
        public List<CHtmlTag> FollowingTags
        {
            get { return m_followingTags; }
        }
        public CHtmlContentDesc(string strHtmlContent)
        {
            m_strHtml = strHtmlContent;
            m_precedingTags = new List<CHtmlTag>();
            m_followingTags = new List<CHtmlTag>();
		}

        public void ProcessContent()
        {
            CHtmlTree htmlTree = new CHtmlTree(m_strHtml);
            htmlTree.BuildTree();
            m_strText = htmlTree.GetText();

            // The flag is shared across the recursion, so it has to be reset before the walk. It
            // tells each level whether the first unchangeable leaf has already been met.
            m_bFirstTextFound = false;
            FindVisibleTagsRecursive(htmlTree.Nodes);
        }
        /// <summary>
        /// Unchangeable elements are recorded but never entered, while other elements are searched
        /// recursively. Before the first unchangeable leaf, tags go to the preceding list. After
        /// it, they go to the following list, and every later unchangeable leaf clears that list.
        /// Example: image, text, image, text, image leaves one preceding and one following tag.
        /// </summary>
        private void FindVisibleTagsRecursive(List<CHtmlTreeNode> nodes)
        {
            foreach (CHtmlTreeNode node in nodes)
            {
                if (m_bFirstTextFound == false)
                {
                    if (node is CHtmlTreeNodeTag)
                    {
                        CHtmlTreeNodeTag tagNode = node as CHtmlTreeNodeTag;
                        if (CHtmlTreeHelpers.IsUnchangableNode(tagNode))
                        {
                            m_precedingTags.Add(tagNode.OpeningTag);
                        }
                        else
                        {
                            FindVisibleTagsRecursive(tagNode.Nodes);
                        }
                    }
                    else if (CHtmlTreeHelpers.IsUnchangableNode(node))
                    {
                        m_bFirstTextFound = true;
                    }
                }
                else
                {
                    if (node is CHtmlTreeNodeTag)
                    {
                        CHtmlTreeNodeTag tagNode = node as CHtmlTreeNodeTag;
                        if (CHtmlTreeHelpers.IsUnchangableNode(tagNode))
                        {
                            m_followingTags.Add(tagNode.OpeningTag);
                        }
                        else
                        {
                            FindVisibleTagsRecursive(tagNode.Nodes);
                        }
                    }
                    else if (CHtmlTreeHelpers.IsUnchangableNode(node))
                    {
                        // Clearing here keeps only the tags that come after the last unchangeable
                        // leaf.
                        m_followingTags.Clear();
                    }
                }
            }
        }
    }
}
