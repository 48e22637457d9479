/*
 * Describes the message-subject placeholder. It has a formatting choice and optional regex
 * formatting settings, both serialized and both hidden from browsing. It is limited to HTML, plain
 * text and RTF and is not complex.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable()]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderMessageSubject : PlaceholderBase
    {
        public PlaceholderMessageSubject()
            : base()
        {
        }

        public override IPlaceholderDesc Clone()
        {
            // The regex settings are copied through their own Clone when present, so the clone
            // does not hold the original settings reference.
            return new PlaceholderMessageSubject() { ID = ID, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
        }

        public override string DisplayName
        {
            get
            {
                return "Message subject";
            }
        }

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

        /// <summary>
        /// Browsable(false) hides this from property browsers, even though it is serialized and has
        /// a converter attached.
        /// </summary>
        [Browsable(false)]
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

        [Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return false;
            }
        }
    }
}
