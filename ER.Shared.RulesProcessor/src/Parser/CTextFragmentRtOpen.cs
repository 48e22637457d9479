/*
 * Fragment for an opening rt marker; it stores the given text as a read-only Value.
 */
using ER.Shared.Html;


namespace ER.Shared.RulesProcessor.Parser
{
    internal class CTextFragmentRtOpen : ITextFragment
    {
    	public CTextFragmentRtOpen(string value) {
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
