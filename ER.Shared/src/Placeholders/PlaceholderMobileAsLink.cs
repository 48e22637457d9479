/*
 * Describes the mobile-number-as-link placeholder. It is accepted in every mail format and is not
 * complex. It supplies serialized storage for the link base's abstract Formatting property.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable()]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderMobileAsLink : PlaceholderBaseLink
    {
        public override string DisplayName
        {
            get
            {
                return "Mobile as link";
            }
        }

        public override bool ExistInFormat(EnumMailFormat format)
        {
            return true;
        }


        [Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return false;
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // A null FormattingRegex stays null; otherwise the clone receives
            // FormattingRegex.Clone(), while ID and Formatting are copied as values.
            return new PlaceholderMobileAsLink() { ID = ID, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
        }

        [DataMember]
        public override EnumTextualPlaceholderFormatting Formatting
        {
            get;
            set;
        }
    }
}
