/*
 * Describes the original-subject placeholder. It has a formatting choice and optional regex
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
    public class PlaceholderOriginalSubject : PlaceholderBase
    {
        public override string DisplayName
        {
            get
            {
                return "Original subject";
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // The regex settings are copied through their own Clone when present and stay null
            // when absent; ID and Formatting copy as values.
            return new PlaceholderOriginalSubject() { ID = ID, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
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

        [Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// The converter is attached, but Browsable(false) keeps this property out of property
        /// browsers.
        /// </summary>
        [DataMember]
        [Browsable(false)]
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
