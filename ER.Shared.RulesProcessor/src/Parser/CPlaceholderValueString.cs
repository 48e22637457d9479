/*
 * Placeholder value holding computed text and the format that text is written in. Both fields are
 * fixed at construction. The one-argument constructor keeps the PlainText default, and the
 * two-argument one sets the format. CRtfProcessor chooses how to insert the text from Format and
 * skips values that are null or empty.
 */
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Parser
{
    /****************************************************/
    public class
    CPlaceholderValueString : IPlaceholderValue
    {
        #region Constructor - Destructor
        /***************************************************/
        public
        CPlaceholderValueString(string strValue) {
            m_strValue = strValue;
        }
        /***************************************************/
        public
        CPlaceholderValueString(string strValue, EnumMailFormat format) {
            m_strValue = strValue;
            m_format = format;
        }
        #endregion
        #region Public interface
        public string 		Value       { get { return m_strValue; } }
        public EnumMailFormat       Format      { get { return m_format; } }
        #endregion
        #region Private attributes
        /// <summary>
        /// Default used by the one-argument constructor.
        /// </summary>
        private EnumMailFormat  m_format = EnumMailFormat.PlainText;
        private string          m_strValue = "";
        #endregion
    }
}
