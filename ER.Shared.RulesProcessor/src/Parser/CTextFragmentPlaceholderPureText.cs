/*
 * Plain-text placeholder fragment that pairs the text it stands for with its Blob string; both are
 * fixed by the constructor.
 */
using ER.Shared.Html;


namespace ER.Shared.RulesProcessor.Parser
{
    /*************************************************************/
    internal class CTextFragmentPlaceholderPureText : ITextFragment
    {
    	private string m_strValue;

    	public CTextFragmentPlaceholderPureText(string strValue, string strBlob) {
    		m_strValue = strValue;
    		Blob = strBlob;
    	}

    	/*************************************/
    	public string
    	Blob {
			get;
			private set;
    	}

    	
        /*************************************/
		public string
        Value {
    		get {
    			return m_strValue;
    		}
    	}
    }
}
