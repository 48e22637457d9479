using System.Collections.Generic;
using System.Text;

namespace C2TextProcessingEx
{
    /// <summary>
    /// Word covers both control words and control symbols; Text is a run of literal characters.
    /// </summary>
    internal enum EnumTokenKind
    {
        GroupStart,
        GroupEnd,
        Word,
        Text
    }

    /// <summary>
    /// One token of RTF source: a brace, a control word or symbol (a symbol has its character as
    /// Word; \'hh has "'" with the byte as Param) or a run of text.
    /// </summary>
    internal class CRtfToken
    {
        public EnumTokenKind Kind;
        /// <summary>
        /// Start and End are offsets into the source, End exclusive.
        /// </summary>
        public int Start;
        public int End;
        public string Word;
        public int Param;
        public bool HasParam;
        /// <summary>
        /// For GroupStart this is the depth after opening, so the outermost brace has 1; other
        /// tokens get the depth where they start, so a closing brace carries the depth of the group
        /// it closes.
        /// </summary>
        public int Depth;
    }

    /// <summary>
    /// Reads RTF source into tokens and into its visible text, keeping for every text character
    /// the source span it came from.
    /// </summary>
    internal class CRtfReader
    {
        /// <summary>
        /// A group is dropped from Text when one of these names is the first token after its
        /// opening brace; a group starting with \* is dropped as well.
        /// </summary>
        private static readonly HashSet<string> m_skippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "nonshppict", "fldinst", "listtable",
            "listoverridetable", "rsidtbl", "revtbl", "filetbl", "generator", "themedata", "latentstyles",
            "colorschememapping", "datastore", "xmlnstbl", "mmathPr", "header", "headerl", "headerr",
            "headerf", "footer", "footerl", "footerr", "footerf", "footnote", "shprslt"
        };

        /// <summary>
        /// Control words and symbols that yield one visible character; the keys "\n" and "\r" are a
        /// backslash followed by a line break, read as a paragraph end. Words not listed here
        /// produce nothing.
        /// </summary>
        private static readonly Dictionary<string, char> m_wordChars = new Dictionary<string, char>
        {
            { "par", '\n' }, { "line", '\n' }, { "row", '\n' }, { "sect", '\n' }, { "page", '\n' },
            { "\n", '\n' }, { "\r", '\n' }, { "tab", '\t' }, { "cell", '\t' }, { "{", '{' }, { "}", '}' },
            { "\\", '\\' }, { "~", '\u00a0' }, { "_", '\u2011' }, { "emdash", '\u2014' }, { "endash", '\u2013' },
            { "bullet", '\u2022' }, { "lquote", '\u2018' }, { "rquote", '\u2019' }, { "ldblquote", '\u201c' },
            { "rdblquote", '\u201d' }, { "emspace", ' ' }, { "enspace", ' ' }, { "qmspace", ' ' }
        };

        public List<CRtfToken> Tokens = new List<CRtfToken>();
        public StringBuilder Text = new StringBuilder();
        /// <summary>
        /// CharStart[k] and CharEnd[k] give the source range of Text[k], end exclusive.
        /// </summary>
        public List<int> CharStart = new List<int>();
        public List<int> CharEnd = new List<int>();
        /// <summary>Offset of the brace closing the document.</summary>
        public int DocumentEnd;

        private string m_strRtf;

        public CRtfReader(string strRtf, Encoding ansiEncoding)
        {
            m_strRtf = strRtf;
            Tokenize(strRtf);
            // Default for when no outermost group closes; ReadText may overwrite it, so it has to
            // be set before that call.
            DocumentEnd = strRtf.Length;
            ReadText(ansiEncoding.GetDecoder());
        }

        private void Tokenize(string s)
        {
            int iDepth = 0;
            int i = 0;
            while (i < s.Length)
            {
                CRtfToken token = new CRtfToken { Start = i, Depth = iDepth };
                char ch = s[i];
                if (ch == '{')
                {
                    token.Kind = EnumTokenKind.GroupStart;
                    token.Depth = ++iDepth;
                    i++;
                }
                else if (ch == '}')
                {
                    token.Kind = EnumTokenKind.GroupEnd;
                    iDepth--;
                    i++;
                }
                else if (ch == '\\' && i + 1 < s.Length)
                {
                    token.Kind = EnumTokenKind.Word;
                    i++;
                    // Only ASCII letters start a control word, so a non-ASCII letter after a
                    // backslash becomes a control symbol.
                    if (char.IsLetter(s[i]) && s[i] < 128)
                    {
                        int iWord = i;
                        while (i < s.Length && char.IsLetter(s[i]) && s[i] < 128)
                        {
                            i++;
                        }
                        token.Word = s.Substring(iWord, i - iWord);
                        int iParam = i;
                        if (i < s.Length && s[i] == '-')
                        {
                            i++;
                        }
                        while (i < s.Length && char.IsDigit(s[i]))
                        {
                            i++;
                        }
                        // A lone '-' with no digits is no parameter: "\b-x" gives Word "b" without
                        // a parameter, and i falls back to the '-', which is then read as text.
                        token.HasParam = i > iParam && char.IsDigit(s[i - 1]);
                        token.HasParam = token.HasParam && int.TryParse(s.Substring(iParam, i - iParam), out token.Param);
                        i = token.HasParam ? i : iParam;
                        // A single space ends a control word and belongs to its token, so it never
                        // reaches Text.
                        if (i < s.Length && s[i] == ' ')
                        {
                            i++;
                        }
                        // \binN is followed by N raw characters, which are skipped here without
                        // making tokens; token.End is clamped below in case N runs past the end.
                        if (token.Word == "bin" && token.Param > 0)
                        {
                            i += token.Param;
                        }
                    }
                    else if (s[i] == '\'' && i + 2 < s.Length)
                    {
                        token.Word = "'";
                        // The two characters after the quote are read as hex; if they are not hex,
                        // HasParam is false and Param 0, but all three characters are still
                        // consumed.
                        token.HasParam = int.TryParse(s.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out token.Param);
                        i += 3;
                    }
                    else
                    {
                        token.Word = s[i].ToString();
                        i++;
                    }
                }
                else if (ch == '\r' || ch == '\n')
                {
                    // Bare line breaks in RTF source are not content, so they make no token.
                    i++;
                    continue;
                }
                else
                {
                    token.Kind = EnumTokenKind.Text;
                    while (i < s.Length && s[i] != '\\' && s[i] != '{' && s[i] != '}' && s[i] != '\r' && s[i] != '\n')
                    {
                        i++;
                    }
                }
                token.End = System.Math.Min(i, s.Length);
                Tokens.Add(token);
            }
        }

        /// <summary>
        /// Walks the tokens keeping each group's state: whether its destination is hidden, and
        /// how many characters follow a \u as its fallback.
        /// </summary>
        private void ReadText(Decoder decoder)
        {
            Stack<int[]> states = new Stack<int[]>();
            bool bSkip = false;
            int iUc = 1;
            int iFallback = 0;
            int iLeadStart = -1;
            bool bGroupStart = false;
            char[] chars = new char[2];
            foreach (CRtfToken token in Tokens)
            {
                if (token.Kind == EnumTokenKind.GroupStart)
                {
                    // The saved state comes back on the matching GroupEnd, so a skip set inside a
                    // group ends with it, while groups nested inside a skipped group inherit the
                    // skip.
                    states.Push(new int[] { bSkip ? 1 : 0, iUc });
                    bGroupStart = true;
                    iFallback = 0;
                    continue;
                }
                if (token.Kind == EnumTokenKind.GroupEnd)
                {
                    // A single saved state means this brace closes the outermost group, and
                    // DocumentEnd becomes its offset.
                    if (states.Count == 1)
                    {
                        DocumentEnd = token.Start;
                    }
                    if (states.Count > 0)
                    {
                        int[] state = states.Pop();
                        bSkip = state[0] == 1;
                        iUc = state[1];
                    }
                    iFallback = 0;
                    continue;
                }
                // Only the first token after '{' can mark a destination, because any token that is
                // not a brace clears bGroupStart just below.
                if (bGroupStart && token.Kind == EnumTokenKind.Word && (token.Word == "*" || m_skippedDestinations.Contains(token.Word)))
                {
                    bSkip = true;
                }
                bGroupStart = false;
                if (bSkip)
                {
                    continue;
                }

                if (token.Kind == EnumTokenKind.Text)
                {
                    for (int i = token.Start; i < token.End; i++)
                    {
                        if (iFallback > 0)
                        {
                            iFallback--;
                            CharEnd[CharEnd.Count - 1] = i + 1;
                        }
                        else
                        {
                            AddChar(m_strRtf[i], i, i + 1);
                        }
                    }
                    // A text run drops any pending lead byte start.
                    iLeadStart = -1;
                }
                else if (iFallback > 0 && token.Word == "'")
                {
                    iFallback--;
                    CharEnd[CharEnd.Count - 1] = token.End;
                }
                else if (token.Word == "'")
                {
                    // Bytes go through the decoder, so a double-byte character spans both \'hh.
                    iLeadStart = iLeadStart < 0 ? token.Start : iLeadStart;
                    // With flush false the decoder keeps a lead byte and returns no character, so
                    // iLeadStart holds the first \'hh start until the next byte completes the
                    // character.
                    if (decoder.GetChars(new byte[] { (byte)token.Param }, 0, 1, chars, 0, false) > 0)
                    {
                        AddChar(chars[0], iLeadStart, token.End);
                        iLeadStart = -1;
                    }
                }
                else if (token.Word == "u")
                {
                    AddChar((char)(token.Param < 0 ? token.Param + 65536 : token.Param), token.Start, token.End);
                    iFallback = iUc;
                }
                else if (token.Word == "uc")
                {
                    iUc = token.Param;
                }
                else
                {
                    char ch;
                    if (m_wordChars.TryGetValue(token.Word, out ch))
                    {
                        AddChar(ch, token.Start, token.End);
                    }
                }
            }
        }

        /// <summary>
        /// Appending to all three collections keeps them the same length.
        /// </summary>
        private void AddChar(char ch, int iStart, int iEnd)
        {
            Text.Append(ch);
            CharStart.Add(iStart);
            CharEnd.Add(iEnd);
        }
    }
}
