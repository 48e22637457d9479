/*
 * Describes the attachment-filenames-as-links placeholder. It carries a formatting choice and
 * optional regex settings, both serialized and both declared directly on this class. It is limited
 * to HTML, plain text and RTF and is not complex.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable()]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderMessageAttachmentsFilenamesAsLinks : PlaceholderBase
    {
        public override string DisplayName
        {
            get
            {
                return "Attachment filenames as links";
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // FormattingRegex is cloned only when it is not null; ID and Formatting are copied as
            // values.
            return new PlaceholderMessageAttachmentsFilenamesAsLinks() { ID = ID, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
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
        /// Unlike several sibling placeholders, this property has no FormattingConverter attribute
        /// and is not hidden from browsing.
        /// </summary>
        [DataMember]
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
