/*
 * Holds one text and finds or removes a fragment in it, either literally or ignoring whitespace.
 * FindText reports the match as a start index and length in the stored text. RemoveText cuts that
 * range out and can then collapse the run of spaces left at the cut to a single space.
 */
using System;
using System.Collections.Generic;

namespace ER.Shared.RulesProcessor.Text
{
    public class CTextProcessor
    {
        string m_strText;

        public CTextProcessor()
        {
        }

        public void PutText(string strText)
        {
            this.m_strText = strText;
        }

        public string GetText()
        {
            return this.m_strText;
        }

        /// <summary>
        /// Returns null when the fragment is not found; PutText must have set the text first.
        /// </summary>
        public CTextFragmentDesc FindText(string strText, bool bCompareWithoutWhiteSpaces)
        {
            CTextFragmentDesc desc = null;

            // Whitespace mode matches on copies stripped of CR, LF, tab, space and non-breaking
            // space, then maps the match back by counting non-whitespace characters in the
            // original. Example: text "a b c" and fragment "bc" give stripped "abc" matching at 1;
            // the 2nd non-space char at index 2 starts it and the 3rd at index 4 ends it, so start
            // 2, length 3, text "b c".
            if (bCompareWithoutWhiteSpaces)
            {
                string strClearContent = this.RemoveWhiteSpaces(this.m_strText);
                string strClearText = this.RemoveWhiteSpaces(strText);

                int idx = strClearContent.IndexOf(strClearText);
                if (idx > -1)
                {
                    int nCount = 0;
                    int nStartIndex = 0;
                    int nLenght = 0;
                    for (int i = 0; i < this.m_strText.Length; i++)
                    {
                        if (this.RemoveWhiteSpaces(this.m_strText[i].ToString()).Length > 0)
                            nCount++;
                        else
                            continue;

                        if (nCount == (idx + 1))
                            nStartIndex = i;

                        if (nCount == (idx + strClearText.Length))
                        {
                            nLenght = i - nStartIndex + 1;
                        }
                    }

                    desc = new CTextFragmentDesc();
                    desc.StartIndex = nStartIndex;
                    desc.Lenght = nLenght;
                    desc.Text = this.m_strText.Substring(nStartIndex, nLenght);
                }
            }
            else
            {
                // Literal mode keeps the fragment as given, so Text equals the search string.
                int idx = this.m_strText.IndexOf(strText);
                if (idx > -1)
                {
                    desc = new CTextFragmentDesc();
                    desc.StartIndex = idx;
                    desc.Lenght = strText.Length;
                    desc.Text = strText;
                }
            }

            return desc;
        }

        public bool RemoveText(string strText, bool bCompareWithoutWhiteSpaces, bool bRemoveAdditionalWhiteSpaces)
        {
            CTextFragmentDesc desc = this.FindText(strText, bCompareWithoutWhiteSpaces);
            if (desc == null)
                return false;

            this.m_strText = this.m_strText.Remove(desc.StartIndex, desc.Lenght);

            if (bRemoveAdditionalWhiteSpaces)
                this.m_strText = this.RemoveWhiteSpaces(this.m_strText, desc.StartIndex);

            return true;
        }

        string RemoveWhiteSpaces(string strSource)
        {
            string strDest = strSource.Replace("\r", "");
            strDest = strDest.Replace("\n", "");
            strDest = strDest.Replace("\t", "");
            strDest = strDest.Replace(" ", "");
            strDest = strDest.Replace(((char) 160).ToString(), string.Empty);
            return strDest;
        }

        /// <summary>
        /// Example: "Hello  world  x" with "world" removed at 7 gives "Hello    x"; the start steps
        /// back over two spaces to 5, four spaces are counted from there and three are removed,
        /// leaving "Hello x". Only the ' ' character is collapsed.
        /// </summary>
        string RemoveWhiteSpaces(string strInput, int iStartIndex)
        {
            string strDest = strInput;

            //remove from begging
            for (int i = iStartIndex - 1; i >= 0; i--)
            {
                if (strDest[i] != ' ')
                    break;

                iStartIndex -= 1;
            }

            //remove from end
            int cnt = 0;
            for (int i = iStartIndex; i < strDest.Length; i++)
            {
                if (strDest[i] != ' ')
                    break;

                cnt++;
            }
            if (cnt > 1)
                strDest = strDest.Remove(iStartIndex, cnt - 1);

            return strDest;
        }
    }
}
