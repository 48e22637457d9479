/*
 * Parses an RTF document into a reader that links each character of its plain text to the RTF that
 * produced it, and turns each text-level operation into CEdit splices on the RTF string. Apply
 * sorts and splices the edits in one pass, then parses again, so after every public edit the RTF,
 * the text and the reader agree. Any placeholders found before an edit are dropped, so
 * GetPlaceholders must be called again before setting values and calling ReplacePlaceholders.
 * InsertRTF merges another document's fonts and colors into this one's tables and copies that
 * document's body with font and color numbers renumbered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace C2TextProcessingEx
{
    /// <summary>
    /// An RTF document edited through its plain text: every position taken is a position in the
    /// text GetText returns (paragraph and line ends are '\n', tabs and cell ends '\t'). Edits
    /// change only the RTF of the characters concerned, so the rest of the document is kept as it
    /// was written.
    /// </summary>
    public class CRtfProcessorEx
    {
        /// <summary>
        /// Matched against the plain text, in any case; the blob is the shortest run of word
        /// characters, '/', '+' and '=' before the next '}'.
        /// </summary>
        private static readonly Regex m_regexPlaceholder = new Regex(@"\{C2(?:Field|RTOpen|RTClose)/(?<blob>[\w/+=]*?)\}", RegexOptions.IgnoreCase);

        /// <summary>Top-level groups of an inserted document that belong to its header.</summary>
        private static readonly HashSet<string> m_headerGroups = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "listtable", "listoverridetable", "rsidtbl", "revtbl",
            "filetbl", "generator", "themedata", "latentstyles", "colorschememapping", "datastore", "xmlnstbl",
            "mmathPr", "defchp", "defpap", "pgdsctbl", "userprops", "wgrffmtfilter"
        };

        /// <summary>Top-level control words of an inserted document that describe the document.</summary>
        private static readonly HashSet<string> m_headerWords = new HashSet<string>
        {
            "rtf", "ansi", "mac", "pc", "pca", "ansicpg", "deff", "adeff", "deflang", "deflangfe", "adeflang",
            "fromtext", "fromhtml", "stshfdbch", "stshfloch", "stshfhich", "stshfbi"
        };

        /// <summary>Control words whose parameter is an index into the color table.</summary>
        private static readonly HashSet<string> m_colorWords = new HashSet<string>
        {
            "cf", "cb", "highlight", "chcbpat", "chcfpat", "cbpat", "cfpat", "clcbpat", "clcfpat", "brdrcf", "ulc", "trcbpat", "trcfpat"
        };

        /// <summary>
        /// m_encoding decodes this document and any inserted one; m_ansiEncoding is handed to each
        /// reader for \'hh escapes.
        /// </summary>
        private Encoding m_encoding;
        private Encoding m_ansiEncoding;
        private string m_strRtf;
        private CRtfReader m_reader;
        /// <summary>
        /// Both lists hold text positions from the moment GetPlaceholders ran, so Apply clears them
        /// whenever the text changes.
        /// </summary>
        private List<CRtfPlaceholderEx> m_placeholders = new List<CRtfPlaceholderEx>();
        /// <summary>
        /// Each entry is {start, end} in text positions, with end exclusive.
        /// </summary>
        private List<int[]> m_removedRanges = new List<int[]>();

        /// <param name="rtf">The document's bytes.</param>
        /// <param name="codePage">The code page the bytes are in; \'hh escapes use the document's
        /// \ansicpg when it has one.</param>
        public CRtfProcessorEx(byte[] rtf, int codePage)
        {
            m_encoding = Encoding.GetEncoding(codePage);
            m_strRtf = m_encoding.GetString(rtf);
            // A \ansicpg found anywhere in the RTF overrides the codePage argument for escapes;
            // for example \ansicpg1251 selects Windows-1251, and without one the argument is used.
            Match m = Regex.Match(m_strRtf, @"\\ansicpg(\d+)");
            int iAnsiCodePage = m.Success ? int.Parse(m.Groups[1].Value) : codePage;
            // 65001 and 0 are replaced by 1252, so a UTF-8 or zero code page still yields a
            // single-byte encoding for \'hh escapes.
            m_ansiEncoding = Encoding.GetEncoding(iAnsiCodePage == 65001 || iAnsiCodePage == 0 ? 1252 : iAnsiCodePage);
            m_reader = new CRtfReader(m_strRtf, m_ansiEncoding);
        }

        public string GetText()
        {
            // Built from the reader on each call, so it always reflects the last Apply.
            return m_reader.Text.ToString();
        }

        public string GetRTF()
        {
            return m_strRtf;
        }

        /// <summary>
        /// Removes iLength characters from iIndex; with bTrim also the spaces and tabs after them.
        /// </summary>
        public void RemoveText(int iIndex, int iLength, bool bTrim)
        {
            string strText = GetText();
            // Grows the range over the spaces and tabs that follow it, but not over '\n'. For
            // example, in "ab  \tc" with iIndex 0 and iLength 2, the length grows to 5 and 'c'
            // ends up at position 0.
            while (bTrim && iIndex + iLength < strText.Length && (strText[iIndex + iLength] == ' ' || strText[iIndex + iLength] == '\t'))
            {
                iLength++;
            }
            List<CEdit> edits = new List<CEdit>();
            // One removal per character, each covering only that character's RTF span as the
            // reader gives it.
            AddRemoval(edits, iIndex, iLength);
            Apply(edits);
        }

        public void ReplaceWithText(int iIndex, int iLength, string strText)
        {
            List<CEdit> edits = new List<CEdit>();
            AddRemoval(edits, iIndex, iLength);
            // A zero-length insertion at the first character's RTF offset; Apply places it before
            // the removal that starts at the same offset. An iIndex outside the text appends at
            // the reader's DocumentEnd.
            edits.Add(new CEdit(SourceOffset(iIndex), 0, EscapeText(strText)));
            Apply(edits);
        }

        /// <summary>
        /// Replaces each character of the range but white space with '*'.
        /// </summary>
        public void ReplaceWithAsteriks(int iIndex, int iLength)
        {
            string strText = GetText();
            List<CEdit> edits = new List<CEdit>();
            // Clamped to the text. White space, including '\n' and '\t', is kept, so lines and
            // cells stay as they were.
            for (int i = Math.Max(iIndex, 0); i < Math.Min(iIndex + iLength, strText.Length); i++)
            {
                if (!char.IsWhiteSpace(strText[i]))
                {
                    // The whole RTF span of one character, however many RTF characters it takes,
                    // becomes a single '*'.
                    edits.Add(new CEdit(m_reader.CharStart[i], m_reader.CharEnd[i] - m_reader.CharStart[i], "*"));
                }
            }
            Apply(edits);
        }

        /// <summary>
        /// Finds the placeholders in the text, in document order. Values set on them, and ranges
        /// given to RemovePlaceholderRange, take effect on ReplacePlaceholders.
        /// </summary>
        public IEnumerable<CRtfPlaceholderEx> GetPlaceholders()
        {
            // Clearing first discards any values or ranges set on placeholders from an earlier
            // call.
            m_placeholders.Clear();
            m_removedRanges.Clear();
            foreach (Match m in m_regexPlaceholder.Matches(GetText()))
            {
                m_placeholders.Add(new CRtfPlaceholderEx(m.Index, m.Length, m.Groups["blob"].Value));
            }
            // Returns a copy of the list, but holds the same placeholder objects that
            // ReplacePlaceholders later reads for their values.
            return m_placeholders.ToArray();
        }

        /// <summary>
        /// Marks the text from the opening placeholder to the closing one, both included, for
        /// removal.
        /// </summary>
        public void RemovePlaceholderRange(CRtfPlaceholderEx openingPlaceholder, CRtfPlaceholderEx closingPlaceholder)
        {
            // For example, an opening placeholder at 10 and a closing one at 40 with length 20
            // mark text positions 10 to 59.
            m_removedRanges.Add(new int[] { openingPlaceholder.Start, closingPlaceholder.Start + closingPlaceholder.Length });
        }

        /// <summary>
        /// Removes the marked ranges, and puts each placeholder's value in its place (a placeholder
        /// with no value is removed).
        /// </summary>
        public void ReplacePlaceholders()
        {
            // One flag per text character for what will be removed; every position here refers to
            // the text as it was before any edit.
            bool[] removed = new bool[m_reader.Text.Length];
            foreach (int[] range in m_removedRanges)
            {
                for (int i = range[0]; i < range[1]; i++)
                {
                    removed[i] = true;
                }
            }

            List<CEdit> edits = new List<CEdit>();
            foreach (CRtfPlaceholderEx placeholder in m_placeholders)
            {
                // A value is inserted only when the placeholder's first character lies outside
                // every marked range. It goes at that character's RTF start, ahead of the removal
                // of the same character.
                if (placeholder.ValueRtf != null && !removed[placeholder.Start])
                {
                    edits.Add(new CEdit(m_reader.CharStart[placeholder.Start], 0, placeholder.ValueRtf));
                }
                // The placeholder's own characters are always removed, whether it has a value or
                // not.
                for (int i = placeholder.Start; i < placeholder.Start + placeholder.Length; i++)
                {
                    removed[i] = true;
                }
            }
            // Each flagged character becomes its own removal. All edits are applied in one pass,
            // so the offsets computed above are still valid when they are used.
            for (int i = 0; i < removed.Length; i++)
            {
                if (removed[i])
                {
                    AddRemoval(edits, i, 1);
                }
            }
            Apply(edits);
        }

        /// <summary>
        /// Inserts the body of another RTF document at a text position (-1 or the text length: at
        /// the end). Its fonts and colors are added to this document's tables. It goes in as
        /// paragraphs of its own: paragraph breaks are added where the text around does not
        /// already break; bMulti adds one more break between it and the text.
        /// </summary>
        public void InsertRTF(int iIndex, byte[] rtf, bool bMulti)
        {
            // The inserted bytes are decoded with this document's code page and parsed with its
            // ANSI encoding, not the inserted document's.
            string strInserted = m_encoding.GetString(rtf);
            CRtfReader inserted = new CRtfReader(strInserted, m_ansiEncoding);
            // The top-level groups of both documents are used to find the tables and the header
            // groups.
            List<CGroup> myGroups = RootGroups(m_reader);
            List<CGroup> insertedGroups = RootGroups(inserted);
            CGroup myFonts = myGroups.FirstOrDefault(g => g.Name == "fonttbl");
            CGroup myColors = myGroups.FirstOrDefault(g => g.Name == "colortbl");
            List<CEdit> edits = new List<CEdit>();

            // Fonts get numbers past this document's highest one.
            Dictionary<int, int> fontMap = new Dictionary<int, int>();
            StringBuilder sbFonts = new StringBuilder();
            // The inserted fonts are numbered from one past the highest existing number. For
            // example, existing fonts 0, 1 and 5 give 6; a document with no font table gives 0.
            int iNextFont = (myFonts == null ? new List<CFont>() : Fonts(m_strRtf, m_reader, myFonts)).Select(f => f.Number).DefaultIfEmpty(-1).Max() + 1;
            CGroup insertedFonts = insertedGroups.FirstOrDefault(g => g.Name == "fonttbl");
            foreach (CFont font in insertedFonts == null ? new List<CFont>() : Fonts(strInserted, inserted, insertedFonts))
            {
                fontMap[font.Number] = iNextFont;
                // Renumbers only the first \fN in the entry. The lookahead keeps \f1 from matching
                // inside \f12.
                sbFonts.Append(new Regex(@"\\f" + font.Number + @"(?![0-9])").Replace(font.Rtf, @"\f" + iNextFont, 1));
                iNextFont++;
            }

            // Colors are appended to this document's table; the automatic color stays 0.
            Dictionary<int, int> colorMap = new Dictionary<int, int>();
            StringBuilder sbColors = new StringBuilder();
            // The count includes the leading automatic entry. For example,
            // "{\colortbl;\red255\green0\blue0;}" has 2 entries, so the first new color gets 2.
            // Without a table, 1 is used, because a created table begins with ';'.
            int iNextColor = myColors == null ? 1 : Colors(m_strRtf, m_reader, myColors).Count;
            CGroup insertedColors = insertedGroups.FirstOrDefault(g => g.Name == "colortbl");
            List<string> colors = insertedColors == null ? new List<string>() : Colors(strInserted, inserted, insertedColors);
            for (int i = 0; i < colors.Count; i++)
            {
                // An entry that is only ';' is the automatic color: it maps to 0 and is not
                // appended. For example, inserted entries ';', red and blue with iNextColor 2 map
                // to 0, 2 and 3.
                colorMap[i] = colors[i].Trim() == ";" ? 0 : iNextColor++;
                sbColors.Append(colorMap[i] == 0 ? string.Empty : colors[i]);
            }

            string strCreated = string.Empty;
            // New entries go just before the closing brace of an existing table; with no table, a
            // whole table is built instead.
            if (sbFonts.Length > 0)
            {
                if (myFonts != null)
                    edits.Add(new CEdit(m_reader.Tokens[myFonts.Last].Start, 0, sbFonts.ToString()));
                else
                    strCreated += "{\\fonttbl" + sbFonts + "}";
            }
            if (sbColors.Length > 0)
            {
                if (myColors != null)
                    edits.Add(new CEdit(m_reader.Tokens[myColors.Last].Start, 0, sbColors.ToString()));
                else
                    strCreated += "{\\colortbl;" + sbColors + "}";
            }
            // Created tables are placed after the end of the second token, which in a standard
            // document is \rtf1. A document with fewer tokens gets no table.
            if (strCreated.Length > 0 && m_reader.Tokens.Count > 1)
            {
                edits.Add(new CEdit(m_reader.Tokens[1].End, 0, strCreated));
            }

            // The inserted document's top-level \deff, or 0 when it has none. Its new number is
            // the font the body starts with and the font every \plain is reset to.
            int iDeff = inserted.Tokens.Where(t => t.Depth == 1 && t.Word == "deff").Select(t => t.Param).FirstOrDefault();
            string strFont = fontMap.ContainsKey(iDeff) ? "\\f" + fontMap[iDeff] : string.Empty;
            StringBuilder sbBody = new StringBuilder();
            HashSet<int> skipped = new HashSet<int>();
            // Tokens inside header groups, such as the font and color tables, are marked so the
            // body copy leaves them out.
            foreach (CGroup group in insertedGroups.Where(g => m_headerGroups.Contains(g.Name)))
            {
                for (int i = group.First; i <= group.Last; i++)
                {
                    skipped.Add(i);
                }
            }
            for (int i = 0; i < inserted.Tokens.Count; i++)
            {
                CRtfToken token = inserted.Tokens[i];
                // Left out are tokens outside the document's braces, top-level tokens that are
                // neither text nor control words, header control words, and tokens of header
                // groups.
                if (token.Depth < 1 || (token.Depth == 1 && (token.Kind != EnumTokenKind.Text && token.Kind != EnumTokenKind.Word || m_headerWords.Contains(token.Word))) || skipped.Contains(i))
                {
                    continue;
                }
                string strToken = strInserted.Substring(token.Start, token.End - token.Start);
                // A control word that ended in a space keeps that space after being rewritten, so
                // the text that follows does not join the word.
                string strDelimiter = strToken.EndsWith(" ") && token.Kind == EnumTokenKind.Word ? " " : string.Empty;
                // For example, with fonts mapped 0 to 3, \f0 becomes \f3, \cf2 follows the color
                // map, and \plain becomes \plain\f3.
                if (token.Word == "f" && token.HasParam && fontMap.ContainsKey(token.Param))
                {
                    strToken = "\\f" + fontMap[token.Param] + strDelimiter;
                }
                else if (token.HasParam && m_colorWords.Contains(token.Word) && colorMap.ContainsKey(token.Param))
                {
                    strToken = "\\" + token.Word + colorMap[token.Param] + strDelimiter;
                }
                else if (token.Word == "plain")
                {
                    strToken = "\\plain" + strFont + strDelimiter;
                }
                // AppendPiece adds a space when a token would otherwise run on into a preceding
                // control word that has lost its delimiter.
                AppendPiece(sbBody, strToken, 0, strToken.Length);
            }

            string strText = GetText();
            // -1, or any position at or past the end of the text, means append.
            bool bAtEnd = iIndex < 0 || iIndex >= strText.Length;
            string strBefore = string.Empty;
            string strAfter = string.Empty;
            if (bAtEnd)
            {
                // When appending, a \par is added unless the text is empty or already ends in
                // '\n', and bMulti adds one more; nothing is added after the body.
                strBefore = (strText.Length > 0 && !strText.EndsWith("\n") ? "\\par " : string.Empty) + (bMulti ? "\\par " : string.Empty);
            }
            else
            {
                // Inside the text, a break goes before the body unless it is inserted at position
                // 0 or after a '\n', and a break goes after it unless the inserted text ends in
                // '\n'. bMulti adds its extra break before the body, or after it at position 0.
                // For example, iIndex 5 right after "Hello" with bMulti gives "\par \par " before
                // the body.
                strBefore = (iIndex > 0 && strText[iIndex - 1] != '\n' ? "\\par " : string.Empty) + (bMulti && iIndex > 0 ? "\\par " : string.Empty);
                strAfter = (inserted.Text.ToString().EndsWith("\n") ? string.Empty : "\\par ") + (bMulti && iIndex == 0 ? "\\par " : string.Empty);
            }
            // The body is wrapped in its own group that opens with \pard\plain and the default
            // font, so it starts from reset settings. Under RTF grouping, its formatting ends at
            // the closing brace.
            edits.Add(new CEdit(SourceOffset(iIndex), 0, strBefore + "{\\pard\\plain" + strFont + " " + sbBody + strAfter + "}"));
            Apply(edits);
        }

        internal static string EscapeText(string strText)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in strText ?? string.Empty)
            {
                if (ch == '\\' || ch == '{' || ch == '}')
                    sb.Append('\\').Append(ch);
                else if (ch == '\n')
                    sb.Append("\\line ");
                else if (ch == '\t')
                    sb.Append("\\tab ");
                else if (ch > 127)
                    sb.Append("\\u").Append((short)ch).Append('?');
                else if (ch != '\r')
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        #region Private methods

        /// <summary>
        /// A splice of the RTF string in which [Start, End) is replaced by Text; a length of 0
        /// makes it a pure insertion.
        /// </summary>
        private class CEdit
        {
            public CEdit(int iStart, int iLength, string strText)
            {
                Start = iStart;
                End = iStart + iLength;
                Text = strText;
            }

            public int Start;
            public int End;
            public string Text;
        }

        /// <summary>A group directly inside the document's group: its destination and tokens.</summary>
        private class CGroup
        {
            /// <summary>
            /// First and Last are the token indexes of the group's braces. Name is the first
            /// control word inside, or the word after \* when the group begins with it.
            /// </summary>
            public string Name;
            public int First;
            public int Last;
        }

        private class CFont
        {
            public int Number;
            public string Rtf;
        }

        private int SourceOffset(int iIndex)
        {
            // Maps a text position to the RTF offset where that character starts; -1, or a
            // position past the text, gives the reader's DocumentEnd.
            return iIndex < 0 || iIndex >= m_reader.Text.Length ? m_reader.DocumentEnd : m_reader.CharStart[iIndex];
        }

        private void AddRemoval(List<CEdit> edits, int iIndex, int iLength)
        {
            // Positions outside the text are dropped by clamping.
            for (int i = Math.Max(iIndex, 0); i < Math.Min(iIndex + iLength, m_reader.Text.Length); i++)
            {
                edits.Add(new CEdit(m_reader.CharStart[i], m_reader.CharEnd[i] - m_reader.CharStart[i], string.Empty));
            }
        }

        /// <summary>
        /// Applies non-overlapping edits (an insertion goes before a removal at the same offset)
        /// and reads the document again.
        /// </summary>
        private void Apply(List<CEdit> edits)
        {
            StringBuilder sb = new StringBuilder();
            int iPos = 0;
            // Sorted by start and then by length, so a zero-length insertion comes before a
            // removal at the same offset.
            foreach (CEdit edit in edits.OrderBy(e => e.Start).ThenBy(e => e.End - e.Start))
            {
                if (edit.Start > iPos)
                {
                    AppendPiece(sb, m_strRtf, iPos, edit.Start - iPos);
                }
                AppendPiece(sb, edit.Text, 0, edit.Text.Length);
                // iPos never moves backwards, so source RTF already passed is never copied again.
                iPos = Math.Max(iPos, edit.End);
            }
            AppendPiece(sb, m_strRtf, iPos, m_strRtf.Length - iPos);
            m_strRtf = sb.ToString();
            // Parsed again so the text positions match the new RTF. Stored placeholders and ranges
            // refer to the old positions, so they are cleared.
            m_reader = new CRtfReader(m_strRtf, m_ansiEncoding);
            m_placeholders.Clear();
            m_removedRanges.Clear();
        }

        /// <summary>
        /// Appends a piece of RTF; a space goes between a control word left without its delimiter
        /// and a piece that would otherwise run on into it.
        /// </summary>
        private static void AppendPiece(StringBuilder sb, string s, int iStart, int iCount)
        {
            if (iCount <= 0)
            {
                return;
            }
            char ch = s[iStart];
            // An ASCII letter or digit, a space or a '-' would be read as part of a control word,
            // its delimiter or its parameter. For example, "\b" followed by "old" yields "\b old",
            // not "\bold".
            if ((ch < 128 && char.IsLetterOrDigit(ch) || ch == ' ' || ch == '-') && EndsWithWord(sb))
            {
                sb.Append(' ');
            }
            sb.Append(s, iStart, iCount);
        }

        private static bool EndsWithWord(StringBuilder sb)
        {
            // Walks back over a digit parameter, an optional '-' and then letters. The result is
            // true only if at least one letter is preceded by a single '\': "x\fs24" gives true,
            // while "x\\fs24", "abc" and "\par " give false.
            int k = sb.Length - 1;
            while (k >= 0 && char.IsDigit(sb[k]))
            {
                k--;
            }
            if (k >= 0 && sb[k] == '-')
            {
                k--;
            }
            int iLetters = k;
            while (k >= 0 && sb[k] < 128 && char.IsLetter(sb[k]))
            {
                k--;
            }
            return k < iLetters && k >= 0 && sb[k] == '\\' && (k == 0 || sb[k - 1] != '\\');
        }

        private static List<CGroup> RootGroups(CRtfReader reader)
        {
            List<CGroup> groups = new List<CGroup>();
            List<CRtfToken> tokens = reader.Tokens;
            for (int i = 0; i < tokens.Count; i++)
            {
                // Groups that start at depth 2 lie directly inside the document's braces.
                if (tokens[i].Kind != EnumTokenKind.GroupStart || tokens[i].Depth != 2)
                {
                    continue;
                }
                // A group with no depth-2 end runs to the last token.
                CGroup group = new CGroup { First = i, Last = tokens.Count - 1 };
                int iName = i + 1 < tokens.Count && tokens[i + 1].Word == "*" ? i + 2 : i + 1;
                group.Name = iName < tokens.Count ? tokens[iName].Word : null;
                for (int j = i + 1; j < tokens.Count; j++)
                {
                    if (tokens[j].Kind == EnumTokenKind.GroupEnd && tokens[j].Depth == 2)
                    {
                        group.Last = j;
                        break;
                    }
                }
                groups.Add(group);
                // Jumps past the group's end, so nested groups are never listed.
                i = group.Last;
            }
            return groups;
        }

        /// <summary>The entries of a font table, each a group {\fN ...;}.</summary>
        private static List<CFont> Fonts(string strRtf, CRtfReader reader, CGroup table)
        {
            List<CFont> fonts = new List<CFont>();
            // Each font entry is a depth-3 group within the table. Its number is the first \fN
            // inside it, and entries without one are left out.
            for (int i = table.First + 1; i < table.Last; i++)
            {
                CRtfToken token = reader.Tokens[i];
                if (token.Kind != EnumTokenKind.GroupStart || token.Depth != 3)
                {
                    continue;
                }
                int j = i + 1;
                while (j < table.Last && !(reader.Tokens[j].Kind == EnumTokenKind.GroupEnd && reader.Tokens[j].Depth == 3))
                {
                    j++;
                }
                CRtfToken number = reader.Tokens.Skip(i).Take(j - i).FirstOrDefault(t => t.Word == "f" && t.HasParam);
                if (number != null)
                {
                    fonts.Add(new CFont { Number = number.Param, Rtf = strRtf.Substring(token.Start, reader.Tokens[j].End - token.Start) });
                }
                i = j;
            }
            return fonts;
        }

        /// <summary>The entries of a color table, each its RTF up to and with its ';'.</summary>
        private static List<string> Colors(string strRtf, CRtfReader reader, CGroup table)
        {
            List<string> colors = new List<string>();
            // Entries start after the \colortbl word; each ';' in a text token ends an entry whose
            // RTF runs from the previous ';'.
            int iFrom = reader.Tokens[table.First + 1].End;
            for (int i = table.First + 2; i < table.Last; i++)
            {
                CRtfToken token = reader.Tokens[i];
                // The condition also tests the token kind, so control words and groups are scanned
                // for ';' only as parts of an entry's text, not on their own.
                for (int j = token.Start; token.Kind == EnumTokenKind.Text && j < token.End; j++)
                {
                    if (strRtf[j] == ';')
                    {
                        colors.Add(strRtf.Substring(iFrom, j + 1 - iFrom));
                        iFrom = j + 1;
                    }
                }
            }
            return colors;
        }

        #endregion
    }
}
