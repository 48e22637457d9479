/*
 * Applies a case style, chosen by an EnumTextualPlaceholderFormatting value, to placeholder text.
 * Proceed is the only public entry point and dispatches to private static helpers that hold no
 * state. Lower, upper and unchanged output keep the input's surrounding whitespace. The sentence,
 * capitalise-each-word and toggle styles trim the input first.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ER.Shared.Common;
using ER.Shared.RulesProcessor.Parser;

using ER.Shared.Placeholders;

namespace ER.Shared.RulesProcessor.Parser
{
    /*****************************************/
    public class
    CTextFormattingChanger
    {

        /***********************************************************************************/
        public static
            string
        Proceed(string input, EnumTextualPlaceholderFormatting format)
        {
            string output = string.Empty;
            // Null and empty input both return string.Empty, so callers never receive null.
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            switch (format)
            {
                case EnumTextualPlaceholderFormatting.LowerCase:
                    // ToLower and ToUpper use the current culture's casing rules.
                    output = input.ToLower();
                    break;
                case EnumTextualPlaceholderFormatting.UpperCase:
                    output = input.ToUpper();
                    break;
                case EnumTextualPlaceholderFormatting.SentenceCase:
                    output = SentenceCase(input.Trim());
                    break;
                case EnumTextualPlaceholderFormatting.CapitializeEachWord:
                    output = CapitializeEachWord(input.Trim());
                    break;
                case EnumTextualPlaceholderFormatting.ToggleCase:
                    output = ToggleCase(input.Trim());
                    break;
                case EnumTextualPlaceholderFormatting.DoNotChange:
                    output = input;
                    break;
                // An enum value not listed above falls back to returning the input unchanged, the
                // same as DoNotChange.
                default:
                    output = input;
                    break;
            }

            return output;
        }

        //----------------------------------------------------------------
        private static string ToggleCase(string input)
        {
            StringBuilder output = new StringBuilder();
            char[] values = input.ToCharArray();
            foreach (char letter in values)
            {
                char curr = letter;
                // Characters that are neither lower nor upper case, such as digits, spaces and
                // punctuation, pass through unchanged; for example "aB1 x" becomes "Ab1 X".
                if (Char.IsLower(letter))
                    curr = Char.ToUpper(letter);
                else if (Char.IsUpper(letter))
                    curr = Char.ToLower(letter);
                output.Append(curr);
            }


            return output.ToString();
        }

        //----------------------------------------------------------------
        private static string CapitializeEachWord(string input)
        {
            StringBuilder output = new StringBuilder();
            // The whole string is lowercased first, so only first letters end up upper case. It is
            // split on single spaces, so a run of spaces yields empty entries. Those entries are
            // skipped but still get a separator, which keeps the original spacing: "hELLO  world"
            // becomes "Hello  World".
            string[] strTab = input.ToLower().Split(' ');
            for (int i = 0; i < strTab.Length; i++)
            {
                string word = strTab[i];
                if (!string.IsNullOrEmpty(word))
                {
                    char[] letters = word.ToCharArray();
                    letters[0] = Char.ToUpper(letters[0]);
                    output.Append(letters);
                }
                if (i < strTab.Length - 1) output.Append(' ');
            }

            // A second pass capitalises the first character after each double quote, because a
            // word that starts with a quote was left unchanged above. For example, "abc" def (with
            // quotes around abc) becomes "Abc" Def (with quotes around Abc).
            strTab = output.ToString().Split('"');
            // Empties the builder so it can be reused for the quote pass.
            output.Remove(0, output.Length);
            for (int i = 0; i < strTab.Length; i++)
            {
                string word = strTab[i];
                if (!string.IsNullOrEmpty(word))
                {
                    char[] letters = word.ToCharArray();
                    letters[0] = Char.ToUpper(letters[0]);
                    output.Append(letters);
                }
                if (i < strTab.Length - 1) output.Append('"');
            }
            return output.ToString();
        }

        //----------------------------------------------------------------
        private static string SentenceCase(string input)
        {
            StringBuilder output = new StringBuilder();
            input.TrimEnd();
            // The text is lowercased, then three passes capitalise the first character of the text
            // and the first character after each ". ", "? " and "! " in turn. A mark counts only
            // when exactly one space follows it, so "a.b" or a mark before a line break does not
            // start a new sentence. For example, "hi. how ARE you? ok" becomes "Hi. How are you?
            // Ok".
            input = input.ToLower();
            string[] words = input.Split(new string[] { ". " }, StringSplitOptions.None);
            for (int i = 0; i < words.Length; i++)
            {
                string word = words[i];
                char[] letters = word.ToCharArray();
                // The length check covers empty segments, for example when the text starts with a
                // separator or two separators touch.
                if (letters.Length > 0) letters[0] = Char.ToUpper(letters[0]);
                output.Append(letters);
                if (i < words.Length - 1) output.Append(". ");
            }
            words = output.ToString().Split(new string[] { "? " }, StringSplitOptions.None);
            output.Remove(0, output.Length);
            for (int i = 0; i < words.Length; i++)
            {
                string word = words[i];
                char[] letters = word.ToCharArray();
                if (letters.Length > 0) letters[0] = Char.ToUpper(letters[0]);
                output.Append(letters);
                if (i < words.Length - 1) output.Append("? ");
            }
            words = output.ToString().Split(new string[] { "! " }, StringSplitOptions.None);
            output.Remove(0, output.Length);
            for (int i = 0; i < words.Length; i++)
            {
                string word = words[i];
                char[] letters = word.ToCharArray();
                if (letters.Length > 0) letters[0] = Char.ToUpper(letters[0]);
                output.Append(letters);
                if (i < words.Length - 1) output.Append("! ");
            }
            return output.ToString();
        }

    }
}
