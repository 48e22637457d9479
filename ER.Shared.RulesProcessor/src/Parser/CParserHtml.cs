/*
 * Turns an HTML string into a list of text fragments, marking images and specially tagged span
 * elements, and hands that list to CTreeExecutorHtml, whose output text becomes Result. Proceed
 * loads the markup into a CHtmlDocument and walks its fragments in order. When ProcessImages is
 * on, it swaps an img tag for an image fragment. When ReplacePlaceholders is on, it swaps a paired
 * span whose opening tag carries a C2Field, C2RTOpen or C2RTClose id for a placeholder or
 * rule-marker fragment. Set the options and the custom calculator before calling Proceed, which
 * reads them during the walk.
 */
using System.Text.RegularExpressions;
using ER.Shared.Html;
using ER.Shared.HtmlDom;

namespace ER.Shared.RulesProcessor.Parser
{
    public class CParserHtml
    {
        private string m_strHtmlBaseUrl;
        private string m_strResult = string.Empty;
        private bool m_bReplacePlaceholders = true;
        private bool m_bProcessImages = true;
        private CContentImagesContainer m_contentImages;
        /// <summary>
        /// Built on the first span that needs it, then reused for later spans and later Proceed
        /// calls on the same instance.
        /// </summary>
        private Regex m_regexFields;
        private IPlaceholderValueCalculator m_customPlaceholdersCalculator;

        public CParserHtml(string strHtmlBaseUrl, CContentImagesContainer contentImages)
        {
            m_strHtmlBaseUrl = strHtmlBaseUrl;
            m_contentImages = contentImages;
        }

        public bool ReplacePlaceholders
        {
            get { return m_bReplacePlaceholders; }
            set { m_bReplacePlaceholders = value; }
        }

        public bool ProcessImages
        {
            get { return m_bProcessImages; }
            set { m_bProcessImages = value; }
        }

        public IPlaceholderValueCalculator CustomPlaceholdersCalculator
        {
            get { return m_customPlaceholdersCalculator; }
            set { m_customPlaceholdersCalculator = value; }
        }

        public string Result
        {
            get { return m_strResult; }
        }

        /// <summary>
        /// Any exception is caught and discarded, so Result keeps its earlier value, which is an
        /// empty string on a new instance.
        /// </summary>
        public void Proceed(string strHtml, CParserParams sParams)
        {
            try
            {
                CHtmlDocument htmlDoc = new CHtmlDocument();
                htmlDoc.Load(strHtml);

                CTextFragmentsList fragmentListNew = new CTextFragmentsList();
                for (int i = 0; i < htmlDoc.Count; i++)
                {
                    ITextFragment ifrag = htmlDoc[i];
                    ITextFragment fragNew = null;

                    if (m_bProcessImages && ifrag is CHtmlFragmentTagImg)
                    {
                        fragNew = new CTextFragmentImage(ifrag.Value);
                    }
                    else if (m_bReplacePlaceholders && ifrag is CHtmlFragmentTagEx)
                    {
                        CHtmlFragmentTagEx frag = ifrag as CHtmlFragmentTagEx;
                        // Only a span with a known closing peer is considered, so the two tag
                        // indexes can bound its inner fragments.
                        if (frag != null && string.Compare("span", frag.TagName.Trim(), true) == 0 && frag.ClosingPeerTag != null)
                        {
                            int iOpeningTag = htmlDoc.IndexOf(frag);
                            int iClosingTag = htmlDoc.IndexOf(frag.ClosingPeerTag);
                            if (m_regexFields == null)
                            {

                                // Each group matches its id prefix anywhere in the opening tag
                                // text, with case ignored. The lazy trailing class takes no
                                // characters, so <span id=C2FieldSubject> yields groupField with
                                // the value id=C2Field.
                                const string strFieldGroup = @"(?<groupField>id=C2Field[^<>]*?)";
                                const string strRtOpenGroup = @"(?<groupRtOpen>id=C2RTOpen[^<>]*?)";
                                const string strRtCloseGroup = @"(?<groupRtClose>id=C2RTClose[^<>]*?)";
                                string strPattern = strFieldGroup + "|" + strRtOpenGroup + "|" + strRtCloseGroup;
                                m_regexFields = new Regex(strPattern, RegexOptions.IgnoreCase);

                            }

                            Match matchFields = m_regexFields.Match(frag.Value);
                            if (matchFields != null && matchFields.Success)
                            {
                                Group groupField = matchFields.Groups["groupField"];
                                if (groupField != null && groupField.Success)
                                {
                                    // The placeholder keeps the span tag and the fragments between
                                    // it and its closing tag. Setting i to the closing index makes
                                    // the loop's i++ resume after the span: with the opening tag
                                    // at 1 and the closing tag at 3, the range 2..2 is passed and
                                    // fragment 4 is read next.
                                    fragNew = new CTextFragmentPlaceholderHtml(frag, htmlDoc.Subfragments(iOpeningTag + 1, iClosingTag - 1));
                                    i = iClosingTag;
                                }

                                Group groupRtOpen = matchFields.Groups["groupRtOpen"];
                                if (groupRtOpen != null && groupRtOpen.Success)
                                {
                                    // Rule markers keep only the opening tag text, so the span's
                                    // content and closing tag are not copied to the new list.
                                    fragNew = new CTextFragmentRtOpen(ifrag.Value);
                                    i = iClosingTag;
                                }

                                Group groupRtClose = matchFields.Groups["groupRtClose"];
                                if (groupRtClose != null && groupRtClose.Success)
                                {
                                    fragNew = new CTextFragmentRtClose(ifrag.Value);
                                    i = iClosingTag;
                                }
                            }
                        }
                    }

                    if (fragNew != null)
                    {
                        fragmentListNew.Add(fragNew);
                    }
                    else
                    {
                        // Unchanged fragments are copied as they are, so the new list keeps
                        // document order.
                        fragmentListNew.Add(ifrag);
                    }
                }

                CTreeExecutorHtml treeExecutor = new CTreeExecutorHtml(m_strHtmlBaseUrl, sParams, fragmentListNew, m_contentImages);
                // The executor's calculator is assigned only when one was set here.
                if (m_customPlaceholdersCalculator != null)
                {
                    treeExecutor.CustomPlaceholdersCalculator = m_customPlaceholdersCalculator;
                }
                treeExecutor.Proceed();
                m_strResult = treeExecutor.Result.Text;
            }
            catch (System.Exception)
            {
            }
        }
    }
}
