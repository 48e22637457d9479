/*
 * Splits plain text into common fragments and {C2Field/...}, {C2RTOpen/...} and {C2RTClose/...}
 * tokens, then runs CTreeExecutorPureText over the list and keeps its output text as Result. The
 * constructor prepares one regex that all instances share. Proceed walks the regex matches, fills
 * the gaps between them with common fragments, and hands the list and
 * CustomPlaceholderValueCalculator to the executor.
 */
using System.Text.RegularExpressions;
using ER.Shared.Html;

namespace ER.Shared.RulesProcessor.Parser
{
    public class CParserPureText
    {
        /// <summary>
        /// Static, so the first constructed instance builds it and every later instance shares it.
        /// </summary>
        static Regex m_regex;
        private string m_strResult = string.Empty;

        public CParserPureText()
        {
            if (m_regex == null)
            {

                // A token runs from the opening brace to the first closing brace and may hold only
                // word characters, slash, plus and equals, as in {C2Field/Subject}.
                const string strFieldGroup = @"(?<groupField>{C2Field/[\w/+=]*?})";
                const string strRtOpenGroup = @"(?<groupRTOpen>{C2RTOpen/[\w/+=]*?})";
                const string strRtCloseGroup = @"(?<groupRTClose>{C2RTClose/[\w/+=]*?})";

                string strPattern = strFieldGroup + "|" + strRtOpenGroup + "|" + strRtCloseGroup;
                m_regex = new Regex(strPattern, RegexOptions.IgnoreCase);
            }
        }

        public string Result
        {
            get { return m_strResult; }
        }

        public IPlaceholderValueCalculator CustomPlaceholderValueCalculator { get; set; }

        /// <summary>
        /// Exceptions are discarded, including the ArgumentNullException that Regex.Match raises
        /// for null text, so Result keeps its earlier value.
        /// </summary>
        public void Proceed(string strText, CParserParams sParams)
        {
            try
            {
                CTextFragmentsList fragmentList = new CTextFragmentsList();
                Match matchLast = null;
                for (Match match = m_regex.Match(strText); match.Success; match = match.NextMatch())
                {
                    // Text before the first match becomes a leading common fragment, and a match
                    // at index 0 adds none. In "Hi {C2Field/Name}, bye" the match is at 3 with
                    // length 14, so "Hi " is added.
                    if (matchLast == null && match.Index > 0)
                    {
                        string strCommon = strText.Substring(0, match.Index);
                        CTextFragmentCommon fragmentTextCommon = new CTextFragmentCommon(strCommon);
                        fragmentList.Add(fragmentTextCommon);
                    }
                    else if (matchLast != null && match.Index > 0)
                    {
                        // The gap starts where the previous match ended, so adjacent tokens give a
                        // zero length and an empty common fragment.
                        int iFrom = matchLast.Index + matchLast.Length;
                        int iLen = match.Index - iFrom;
                        string strCommon = strText.Substring(iFrom, iLen);
                        CTextFragmentCommon fragmentTextCommon = new CTextFragmentCommon(strCommon);
                        fragmentList.Add(fragmentTextCommon);
                    }

                    Group groupField = match.Groups["groupField"];
                    Group groupRTOpen = match.Groups["groupRTOpen"];
                    Group groupRTClose = match.Groups["groupRTClose"];

                    ITextFragment fragment = null;
                    if (groupRTOpen != null && groupRTOpen.Success)
                    {
                        fragment = new CTextFragmentRtOpen(match.Value);
                    }
                    else if (groupRTClose != null && groupRTClose.Success)
                    {
                        fragment = new CTextFragmentRtClose(match.Value);
                    }
                    else if (groupField != null && groupField.Success)
                    {
                        // The header name is the text after the prefix with every closing brace
                        // removed, so {C2Field/Name} gives Name.
                        string strHeaderName = groupField.Value.Substring("{C2Field/".Length);
                        strHeaderName = strHeaderName.Replace("}", string.Empty);
                        fragment = new CTextFragmentPlaceholderPureText(match.Value, strHeaderName);
                    }
                    else
                    {
                        fragment = new CTextFragmentCommon(match.Value);
                    }

                    if (fragment != null)
                    {
                        fragmentList.Add(fragment);
                    }

                    matchLast = match;
                }

                if (matchLast != null && matchLast.Index >= 0)
                {
                    // Whatever follows the last match, possibly empty, closes the list; in the
                    // example above this is ", bye".
                    string strCommon = strText.Substring(matchLast.Index + matchLast.Length);
                    CTextFragmentCommon fragmentTextCommon = new CTextFragmentCommon(strCommon);
                    fragmentList.Add(fragmentTextCommon);
                }

                // With no match at all the list is still empty here, so the whole text, even an
                // empty string, becomes one common fragment.
                if (fragmentList.Count < 1)
                {
                    fragmentList.Add(new CTextFragmentCommon(strText));
                }

                CTreeExecutorPureText treeExecutor = new CTreeExecutorPureText(sParams, fragmentList);
                // Assigned even when null, unlike the HTML parser, which passes a calculator only
                // when one was set.
                treeExecutor.CustomPlaceholderValueCalculator = CustomPlaceholderValueCalculator;
                treeExecutor.Proceed();
                m_strResult = treeExecutor.Result.Text;
            }
            catch (System.Exception)
            {
            }
        }
    }
}
