/*
 * Represents a placeholder inside HTML as the list of subfragments that make up its markup. The
 * constructor reads Blob from the alt attribute of the opening span, using a regex shared by all
 * instances and built on first use. The opening span itself is not stored, so Value comes only
 * from the subfragment list. SetPlaceholderValue overwrites one text subfragment in place, and
 * Value concatenates all subfragments, so the substituted text appears in the rendered output.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ER.Shared.Html;

using System.Text.RegularExpressions;

namespace ER.Shared.RulesProcessor.Parser
{
    /****************************************************************/
    internal class CTextFragmentPlaceholderHtml : ITextFragment
    {
        private static volatile Regex m_regex;
    	private List<ITextFragment> m_listSubfragments = null;

    	#region Constructor
    	/*****************************************/
    	public CTextFragmentPlaceholderHtml(ITextFragment fragmentOpeningSpan, List<ITextFragment> listSubfragments) {
    		m_listSubfragments = listSubfragments;

    		if(m_regex == null) {
				// The alt value may be quoted, and the capture stops at whitespace or a quote, so
				// Blob is a single token; it stays null when there is no alt attribute.
				string strPattern = "alt=[\"']?(?<groupBlob>[^'\"\\s]*)['\\\"]?";
				m_regex = new Regex(strPattern, RegexOptions.IgnoreCase);
    		}

    		Match match = m_regex.Match(fragmentOpeningSpan.Value);
            if (match != null && match.Success) {
            	Group gp = match.Groups["groupBlob"];
            	if(gp != null) {
            		Blob = gp.Value;
            	}
            }
    	}
    	#endregion

    	#region Public methods
    	/*****************************************/
    	public string
    	Blob {
			get;
			private set;
    	}

    	/*****************************************/
    	public void
    	SetPlaceholderValue(string strValue) {
    		foreach(ITextFragment subfragment in m_listSubfragments) {
    			if(subfragment is CHtmlFragmentText) {
    				string strText = subfragment.Value.Trim();
    				// Only text whose trimmed form is wrapped in braces with at least one
    				// character between them qualifies; for example " {name} " matches but "{}"
    				// does not. The break means only the first such subfragment is replaced.
    				if(strText != null && strText.Length > 2 && strText[0] == '{' && strText[strText.Length-1] == '}') {
    					CHtmlFragmentText ft = subfragment as CHtmlFragmentText;
    					ft.Value = strValue;
    					break;
    				}
    			}
    		}
    	}
    	#endregion

    	#region ITextFragment interface implementation
    	/*****************************************/
    	public string
    	Value {
    		get {
    			StringBuilder sb = new StringBuilder();
    			// The string is rebuilt on every read, so later changes to subfragments always
    			// show.
    			foreach(ITextFragment fragment in m_listSubfragments) {
    				sb.Append(fragment.Value);    				
    			}
    			return sb.ToString();
    		}
    	}
    	#endregion
    }
}
