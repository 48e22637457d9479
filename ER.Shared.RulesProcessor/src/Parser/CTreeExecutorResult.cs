/*
 * Gathers an executor's output text with how many placeholders it found and how many it filled.
 * AppendResult merges a child executor's text and both counts, so decisions about an enclosing
 * block see nested placeholders too.
 */
using System.Text;

namespace ER.Shared.RulesProcessor.Parser
{
    class CTreeExecutorResult
    {

        public int ReplacedPlaceholdersCount;

        public int FoundPlaceholdersCount;

        private StringBuilder m_builder = new StringBuilder();

        public void AppendText(string strText)
        {
            this.m_builder.Append(strText);
        }

        public void AppendResult(CTreeExecutorResult result)
        {
            this.m_builder.Append(result.Text);
            this.ReplacedPlaceholdersCount += result.ReplacedPlaceholdersCount;
            this.FoundPlaceholdersCount += result.FoundPlaceholdersCount;
        }

        public string Text
        {
            get
            {
                return this.m_builder.ToString();
            }
        }
    }
}
