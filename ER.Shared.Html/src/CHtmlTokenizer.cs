/*
 * Turns an HTML string into a flat list of fragments in one left-to-right pass. Parse asks
 * FindMarkupEnd where each '<' construct ends and hands it to CreateTag, which returns a tag or
 * null for comments and declarations. Text between constructs is emitted through AddText. Each tag
 * then goes through PairTag, whose stack of open elements lives for the whole pass, so a closing
 * tag can pair only with an opening tag seen before it.
 */
using System;
using System.Collections.Generic;

namespace ER.Shared.Html
{
    /// <summary>
    /// Splits HTML into text, tag and markup fragments whose Values joined give the source back
    /// unchanged, and pairs each opening tag with its closing tag.
    /// </summary>
    internal static class CHtmlTokenizer
    {
        /// <summary>
        /// PairTag never pushes these, so a stray "&lt;/br&gt;" finds no open element and stays
        /// unpaired.
        /// </summary>
        private static readonly HashSet<string> m_voidTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "area", "base", "basefont", "br", "col", "embed", "frame", "hr", "img", "input", "isindex",
            "keygen", "link", "meta", "param", "source", "track", "wbr"
        };

        public static List<ITextFragment> Parse(string strHtml)
        {
            List<ITextFragment> fragments = new List<ITextFragment>();
            List<CHtmlFragmentTagEx> openTags = new List<CHtmlFragmentTagEx>();
            if (string.IsNullOrEmpty(strHtml))
            {
                return fragments;
            }

            // iText marks where the pending run of text began; it moves only when a construct is
            // cut out, so a '<' that starts nothing stays inside that run.
            int iText = 0;
            int i = 0;
            while (i < strHtml.Length)
            {
                // A '<' that FindMarkupEnd rejects, as in "a < b" or an unterminated tag, is plain
                // text: the scan steps one character on and the text run stays open.
                int iEnd = strHtml[i] == '<' ? FindMarkupEnd(strHtml, i) : -1;
                if (iEnd < 0)
                {
                    i++;
                    continue;
                }

                AddText(fragments, strHtml, iText, i);
                string strValue = strHtml.Substring(i, iEnd - i);
                CHtmlFragmentTagEx tag = CreateTag(strValue);
                if (tag == null)
                {
                    fragments.Add(new CHtmlFragmentMarkup(strValue));
                }
                else
                {
                    fragments.Add(tag);
                    PairTag(openTags, tag);
                    string strName = tag.TagName.ToLowerInvariant();
                    // Only an opening script or style tag not written as "<script/>" starts raw
                    // content; closing and self-closed ones are followed by ordinary parsing.
                    if (tag.TagType == EnumTagType.OpeningTag && !strValue.EndsWith("/>") && (strName == "script" || strName == "style"))
                    {
                        // Script and style content is raw: it runs up to the element's closing tag.
                        int iClose = strHtml.IndexOf("</" + strName, iEnd, StringComparison.OrdinalIgnoreCase);
                        // Without a closing tag the raw content runs to the end of the source, and
                        // the opening tag never gets a peer.
                        if (iClose < 0)
                        {
                            iClose = strHtml.Length;
                        }
                        if (iClose > iEnd)
                        {
                            fragments.Add(new CHtmlFragmentMarkup(strHtml.Substring(iEnd, iClose - iEnd)));
                        }
                        // The scan resumes at the "</", so that closing tag is then parsed as a
                        // normal tag and paired with the script or style opening.
                        iEnd = iClose;
                    }
                }
                i = iEnd;
                iText = iEnd;
            }
            AddText(fragments, strHtml, iText, strHtml.Length);
            return fragments;
        }

        private static void AddText(List<ITextFragment> fragments, string strHtml, int iFrom, int iTo)
        {
            if (iTo > iFrom)
            {
                fragments.Add(new CHtmlFragmentText(strHtml.Substring(iFrom, iTo - iFrom), iFrom, iTo - iFrom));
            }
        }

        /// <summary>
        /// Returns the offset just past the tag, comment or declaration starting at iStart, or -1
        /// when the '&lt;' there starts none (it is then text).
        /// </summary>
        private static int FindMarkupEnd(string strHtml, int iStart)
        {
            if (string.CompareOrdinal(strHtml, iStart, "<!--", 0, 4) == 0)
            {
                int iComment = strHtml.IndexOf("-->", iStart + 4, StringComparison.Ordinal);
                // An unterminated comment swallows the rest of the source, so nothing after "<!--"
                // is parsed as a tag.
                return iComment < 0 ? strHtml.Length : iComment + 3;
            }

            int i = iStart + 1;
            if (i < strHtml.Length && (strHtml[i] == '!' || strHtml[i] == '?'))
            {
                int iDecl = strHtml.IndexOf('>', i);
                return iDecl < 0 ? strHtml.Length : iDecl + 1;
            }
            if (i < strHtml.Length && strHtml[i] == '/')
            {
                i++;
            }
            // Only a letter may follow '<' or '</': "<3" or "< p" fall back to text, as does
            // running off the end before a '>'.
            if (i >= strHtml.Length || !char.IsLetter(strHtml[i]))
            {
                return -1;
            }

            // A quote opens an attribute value only right after '=' (spaces allowed between).
            char chQuote = '\0';
            char chLast = '\0';
            for (; i < strHtml.Length; i++)
            {
                char ch = strHtml[i];
                if (chQuote != '\0')
                {
                    if (ch == chQuote)
                    {
                        chQuote = '\0';
                    }
                    continue;
                }
                // Example: in <a title="x>y"> the '"' follows '=', so the inner '>' is skipped and
                // the tag ends at the last '>'; in <p don't> the apostrophe follows 'n' and opens
                // nothing.
                if ((ch == '"' || ch == '\'') && chLast == '=')
                {
                    chQuote = ch;
                }
                else if (ch == '>')
                {
                    return i + 1;
                }
                if (!char.IsWhiteSpace(ch))
                {
                    chLast = ch;
                }
            }
            return -1;
        }

        private static CHtmlFragmentTagEx CreateTag(string strValue)
        {
            if (strValue.StartsWith("<!") || strValue.StartsWith("<?"))
            {
                return null;
            }

            bool bClosing = strValue.StartsWith("</");
            int iName = bClosing ? 2 : 1;
            int iNameEnd = iName;
            // The name stops at the first character that is not a letter, digit, ':', '-' or '_',
            // so "<my-tag x>" gives "my-tag"; FindMarkupEnd has already ensured it starts with a
            // letter.
            while (iNameEnd < strValue.Length && (char.IsLetterOrDigit(strValue[iNameEnd]) || strValue[iNameEnd] == ':' || strValue[iNameEnd] == '-' || strValue[iNameEnd] == '_'))
            {
                iNameEnd++;
            }

            string strName = strValue.Substring(iName, iNameEnd - iName);
            EnumTagType tagType = bClosing ? EnumTagType.ClosingTag : EnumTagType.OpeningTag;
            // Body and img tags of either case, opening or closing, get their own subclasses so
            // callers can pick them out by type.
            if (string.Compare(strName, "body", true) == 0)
            {
                return new CHtmlFragmentTagBody(strValue, strName, tagType);
            }
            if (string.Compare(strName, "img", true) == 0)
            {
                return new CHtmlFragmentTagImg(strValue, strName, tagType);
            }
            return new CHtmlFragmentTagEx(strValue, strName, tagType);
        }

        /// <summary>
        /// A closing tag closes the nearest open element of its name and leaves the elements opened
        /// after that one unclosed; a closing tag with no open element of its name stays unpaired.
        /// </summary>
        private static void PairTag(List<CHtmlFragmentTagEx> openTags, CHtmlFragmentTagEx tag)
        {
            if (tag.TagType == EnumTagType.OpeningTag)
            {
                if (!tag.Value.EndsWith("/>") && !m_voidTags.Contains(tag.TagName))
                {
                    openTags.Add(tag);
                }
                return;
            }

            for (int i = openTags.Count - 1; i >= 0; i--)
            {
                if (string.Compare(openTags[i].TagName, tag.TagName, true) == 0)
                {
                    openTags[i].ClosingPeerTag = tag;
                    // Example: for <b><i></b>, b gets the closing tag and i is dropped from the
                    // stack unpaired, so a later </i> pairs with nothing.
                    openTags.RemoveRange(i, openTags.Count - i);
                    return;
                }
            }
        }
    }
}
