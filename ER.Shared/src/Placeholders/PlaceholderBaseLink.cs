/*
 * Abstract base for placeholders rendered as links. Subclasses must implement Formatting and mark
 * it for serialization themselves, while FormattingRegex is serialized here.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ER.Shared.Placeholders
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public abstract class PlaceholderBaseLink : PlaceholderBase
    {
        [TypeConverter(typeof(FormattingConverter))]
        public abstract EnumTextualPlaceholderFormatting Formatting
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
