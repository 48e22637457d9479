/*
 * Holds one CHtmlTree built from HTML by PutHtml and removes from it the text of another HTML
 * snippet. Call PutHtml first: GetText and GetHtml return an empty string without a tree, but
 * RemoveContent uses the tree directly.
 */
using C2Common;
using ER.Shared.HtmlDom;
using CHtmlDocument = ER.Shared.HtmlDom.CHtmlDocument;
using ER.Shared.RulesProcessor.Actions;
using ER.Shared.RulesProcessor.Text;

namespace ER.Shared.RulesProcessor.Html
{
    public class CHtmlProcessor
    {
        private ER.Shared.Html.CHtmlTree m_tree;
        
        public CHtmlProcessor()
        {
		  
		}

        public void PutHtml(string strHtml)
        {
            m_tree = new ER.Shared.Html.CHtmlTree(strHtml);
            m_tree.BuildTree();
        }
        public string GetText()
        {
            if (m_tree == null) return string.Empty;
            return m_tree.GetText(); 
        }
        public string GetHtml()
        {
            if (m_tree == null) return string.Empty;
            return m_tree.GetHtml();
        }
        /// <summary>
        /// The source is reduced to its decoded text and surrounding tags, and its text is searched
        /// for in the tree's text. The found range is removed with trimming, together with the tags
        /// around it that match. When nothing is found, the tree is left unchanged.
        /// </summary>
        public void RemoveContent(string strSource)
        {
            CHtmlContentDesc contentDesc = new CHtmlContentDesc(strSource);
            contentDesc.ProcessContent();

            string strText = m_tree.GetText();
            ER.Shared.RulesProcessor.Text.CTextProcessor textProcessor = new ER.Shared.RulesProcessor.Text.CTextProcessor();
            textProcessor.PutText(strText);

            CTextFragmentDesc textDesc = textProcessor.FindText(contentDesc.Text, true);
            if (textDesc != null)
            {
                m_tree.RemoveText(textDesc.StartIndex, textDesc.Lenght, true, 
                    contentDesc.PrecedingTags, contentDesc.FollowingTags);
            }
        }




    }
}
