/*
 * Fragment for a closing rt marker; it stores the given text as a read-only Value.
 */
using ER.Shared.Html;


namespace ER.Shared.RulesProcessor.Parser
{
    internal class CTextFragmentRtClose : ITextFragment
    {
    	public CTextFragmentRtClose(string value) {
    		Value = value;
    	}

    	#region ITextFragment interface implementation
    	public string
    	Value {
			get; 
			private set;
    	}
    	#endregion
    }
}
