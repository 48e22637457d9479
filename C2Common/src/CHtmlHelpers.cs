using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace C2Common
{
    public static class CHtmlHelpers
    {
        /// <summary>
        /// Writes every character outside ASCII as a numeric entity (&amp;#xE9; with bHex, else
        /// &amp;#233;); markup stays as it is.
        /// </summary>
        public static string EncodeHtmlEntities(string strHtml, bool bHex)
        {
            StringBuilder result = new StringBuilder(strHtml.Length);
            foreach (char ch in strHtml)
            {
                if (ch < 128)
                    result.Append(ch);
                else
                    result.Append(bHex ? string.Format("&#x{0:X};", (int)ch) : string.Format("&#{0};", (int)ch));
            }
            return result.ToString();
        }

        /// <summary>
        /// Text made safe to stand in HTML (&amp;, &lt;, &gt; and quotes as entities).
        /// </summary>
        public static string EscapeHtmlEntities(string strText)
        {
            return WebUtility.HtmlEncode(strText);
        }

        public static string ExtractHtmlBody(string strHtml)
        {
            return ExtractHtmlBody(strHtml, true);
        }

        /// <summary>
        /// The content between the body tags. A document without a body tag is returned whole
        /// when bWholeIfNoBody, else as an empty string.
        /// </summary>
        public static string ExtractHtmlBody(string strHtml, bool bWholeIfNoBody)
        {
            Match match = Regex.Match(strHtml, @"<body\b[^>]*>(.*?)(</body\s*>|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!match.Success)
                return bWholeIfNoBody ? strHtml : string.Empty;
            return match.Groups[1].Value;
        }
    }
}
