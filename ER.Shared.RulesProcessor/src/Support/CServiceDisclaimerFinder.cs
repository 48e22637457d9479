using ER.Shared.Common;
using ER.Shared.RulesProcessor.Html;
using ER.Shared.RulesProcessor.Text;

namespace ER.Shared.RulesProcessor.Support
{
    /// <summary>
    /// Tells whether a message body already holds a disclaimer: the disclaimer's text is looked up
    /// in the body's text, white space ignored. An empty disclaimer is never found.
    /// </summary>
    public class CServiceDisclaimerFinder : IService
    {
        public bool FindHtml(string strDisclaimer, string strBody)
        {
            return FindPureText(HtmlToText(strDisclaimer), HtmlToText(strBody));
        }

        public bool FindPureText(string strDisclaimer, string strBody)
        {
            if (string.IsNullOrEmpty(strDisclaimer) || string.IsNullOrEmpty(strBody))
                return false;

            CTextProcessor processor = new CTextProcessor();
            processor.PutText(strBody);
            return processor.FindText(strDisclaimer, true) != null;
        }

        /// <summary>
        /// Both are the plain text of the RTF disclaimer and body.
        /// </summary>
        public bool FindRtf(string strDisclaimer, string strBody)
        {
            return FindPureText(strDisclaimer, strBody);
        }

        private static string HtmlToText(string strHtml)
        {
            CHtmlProcessor processor = new CHtmlProcessor();
            processor.PutHtml(strHtml ?? string.Empty);
            return processor.GetText();
        }

        #region IService interface implementation
        public void Create(IServicesContainer parentContainer)
        {
        }

        public void Reset()
        {
        }

        public bool KillAfterSettingsChange
        {
            get { return false; }
        }
        #endregion
    }
}
