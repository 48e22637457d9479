using System.Text.RegularExpressions;
using C2Common;
using C2Common.LogFile;

namespace ER.Shared.TextProcessors
{
    /// <summary>
    /// Where a reply's own text ends: the start of the quoted original message, and the header
    /// that was found there.
    /// </summary>
    public class CDisclaimerPositionFinderResult
    {
        public CDisclaimerPositionFinderResult(int nPosition, string strDescription)
        {
            Position = nPosition;
            Description = strDescription;
        }

        public int Position { get; private set; }

        public string Description { get; private set; }
    }

    /// <summary>
    /// Finds the first header of a quoted original message ("-----Original Message-----",
    /// "From: ..." followed by "Sent:" or "Date:", "On ... wrote:"); null when the text quotes
    /// nothing.
    /// </summary>
    public class CDisclaimerPositionFinderPureText
    {
        private static readonly Regex s_replyHeader = new Regex(
            @"^[ \t]*(-{2,}[ \t]*Original Message[ \t]*-{2,}|From:[^\r\n]*\r?\n[ \t]*(Sent|Date):|On [^\r\n]+ wrote:)",
            RegexOptions.IgnoreCase | RegexOptions.Multiline);

        private readonly IC2LogFile2 m_log;

        public CDisclaimerPositionFinderPureText(IC2LogFile2 log)
        {
            m_log = log;
        }

        public CDisclaimerPositionFinderResult Proceed(string strText)
        {
            return Find(s_replyHeader, strText, m_log);
        }

        internal static CDisclaimerPositionFinderResult Find(Regex header, string strText, IC2LogFile2 log)
        {
            Match match = header.Match(strText);
            log.LogInfoMessage(string.Format("Reply header {0}found.", match.Success ? "" : "not "), EnumC2LogFileLevel.Debug);
            return match.Success ? new CDisclaimerPositionFinderResult(match.Index, match.Value) : null;
        }
    }

    /// <summary>
    /// The plain-text finder applied to the text of an RTF message.
    /// </summary>
    public class CDisclaimerPositionFinderRtf : CDisclaimerPositionFinderPureText
    {
        public CDisclaimerPositionFinderRtf(IC2LogFile2 log) : base(log)
        {
        }
    }

    /// <summary>
    /// Finds, in HTML, the element that starts a quoted original message: a reply/forward block
    /// or quote container, a rule followed by a "From:" header, or the header itself.
    /// </summary>
    public class CDisclaimerPositionFinderHtml
    {
        private static readonly Regex s_replyHeader = new Regex(
            @"<div[^>]*\b(id=""?divRplyFwdMsg|class=""?(gmail_quote|moz-cite-prefix|OutlookMessageHeader))|<hr[^>]*>(\s*<[^>]+>)*\s*From:|-{2,}\s*Original Message\s*-{2,}|<blockquote\b",
            RegexOptions.IgnoreCase);

        private readonly IC2LogFile2 m_log;

        public CDisclaimerPositionFinderHtml(IC2LogFile2 log)
        {
            m_log = log;
        }

        public CDisclaimerPositionFinderResult Proceed(string strHtml)
        {
            return CDisclaimerPositionFinderPureText.Find(s_replyHeader, strHtml, m_log);
        }
    }
}
