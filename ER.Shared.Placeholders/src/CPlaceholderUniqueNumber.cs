/*
 * Describes a serializable placeholder with a fixed display name, one Formatting property, and
 * availability in the plain-text, HTML and RTF mail formats only.
 */
using System;
using System.ComponentModel;

namespace ER.Shared.Placeholders
{
    [Serializable]
    public class CPlaceholderUniqueNumber : Common.IPlaceholderDesc
    {
        public CPlaceholderUniqueNumber()
        {
        }

        /// <summary>
        /// Returns a fresh instance, so a Formatting value set on this one does not carry over to
        /// the copy.
        /// </summary>
        public Common.IPlaceholderDesc Clone()
        {
            return new CPlaceholderUniqueNumber();
        }

        public string DisplayName
        {
            get { return "Unique counter"; }
        }

        [Browsable(false)]
        public EnumTextualPlaceholderFormatting Formatting { get; set; }

        public bool ExistInFormat(Common.EnumMailFormat format)
        {
            switch (format)
            {
                case Common.EnumMailFormat.PlainText:
                case Common.EnumMailFormat.HTML:
                case Common.EnumMailFormat.RTF:
                    return true;

                default:
                    return false;
            }
        }
    }
}
