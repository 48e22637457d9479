using System;

namespace ExchangeRulesLib
{
    /// <summary>
    /// A rule of the first product generation: its senders and recipients, and the plain-text and
    /// HTML template files of the disclaimer it inserts.
    /// </summary>
    [Serializable]
    public class CRuleDescDisclaimer : CRuleDescWrapper
    {
        public CRuleDescDisclaimer(string strName, bool bActive)
            : base(strName, bActive)
        {
        }

        /// <summary>
        /// The inverse of stopping after the rule applied.
        /// </summary>
        public bool ContinueProcessingAfterMe
        {
            get { return !ProcessingOptionsIfApplied.StopProcessingAfterMe; }
            set { ProcessingOptionsIfApplied.StopProcessingAfterMe = !value; }
        }

        public string PureTextDisclaimerTemplatePath { get; set; }

        public string HtmlDisclaimerTemplatePath { get; set; }
    }
}
