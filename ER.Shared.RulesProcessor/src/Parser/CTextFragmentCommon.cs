/*
 * Plain text fragment that returns the string it was constructed with, unchanged, as its Value.
 */
using ER.Shared.Html;

namespace ER.Shared.RulesProcessor.Parser
{
    public class CTextFragmentCommon : ITextFragment
    {
    	private string m_strValue;

    	public CTextFragmentCommon(string strValue) {
    		m_strValue = strValue;
    	}

        // Implementation of ITextFragment interface
    	public string Value {
    		get {
    			return m_strValue;
    		}
    	}
    }
}
