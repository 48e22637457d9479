/*
 * Text fragment for an image tag: it keeps the raw markup as Value and extracts the src attribute
 * into FilePath. The regex is shared by all instances and built lazily by the first constructor
 * call. FilePath stays null when the markup has no src match.
 */
using ER.Shared.Html;

using System.Text.RegularExpressions;

namespace ER.Shared.RulesProcessor.Parser
{
    /********************************************************/
    internal class
    CTextFragmentImage : ITextFragment
    {
    	private string m_strValue;
    	private string m_strFilePath;
    	private static volatile Regex m_regex;

    	public CTextFragmentImage(string strValue) {
    		m_strValue = strValue;
    		if(m_regex == null) {
				// Quotes around the value are optional, and the capture stops at the first quote
				// character.
				string strPattern = "(src=[\"']?(?<source>[^'\"]*)[\"']?)";
				m_regex = new Regex(strPattern, RegexOptions.IgnoreCase);
    		}

    		Match mImageSource = m_regex.Match(strValue);
            if (mImageSource != null && mImageSource.Success) {
            	Group gp = mImageSource.Groups["source"];
            	if(gp != null) {
            		m_strFilePath = gp.Value;
            	}
            }
    	}

        /****************************************************/
        // ITextFragment interface implementation

        /*************************************/
    	public string
        Value {
    		get {
    			return m_strValue;
    		}
    	}

        /*************************************/
        public string
        FilePath {
    		get {
    			return m_strFilePath;
    		}
    	}
    }     
}
