/*
 * Describes the message-ID placeholder. It has a serialized formatting choice with the
 * FormattingConverter attached, plus optional regex formatting settings hidden from browsing. It
 * is limited to HTML, plain text and RTF and is not complex.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable()]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderMessageID : PlaceholderBase
    {
        public PlaceholderMessageID()
            : base()
        {
        }

        public override IPlaceholderDesc Clone()
        {
            // When FormattingRegex is null, the ?. operator leaves it null in the clone; otherwise
            // the clone receives FormattingRegex.Clone().
            return new PlaceholderMessageID() { ID = ID, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
        }

        public override string DisplayName
        {
            get
            {
                return "Message ID";
            }
        }

        /// <summary>
        /// Formats outside HTML, PlainText and RTF return false.
        /// </summary>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            switch (format)
            {
                case EnumMailFormat.HTML:
                case EnumMailFormat.PlainText:
                case EnumMailFormat.RTF:
                    return true;
                default:
                    return false;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return false;
            }
        }

        [DataMember]
        [TypeConverter(typeof(FormattingConverter))]
        public EnumTextualPlaceholderFormatting Formatting
        {
            get;
            set;
        }

        [DataMember]
        [Browsable(false)]
        public RegexFormattingSettings FormattingRegex
        {
            get;
            set;
        }
    }
}
