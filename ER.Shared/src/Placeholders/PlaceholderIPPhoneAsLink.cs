/*
 * Describes the IP-phone-as-link placeholder. It is accepted in every mail format and is not
 * complex. It supplies serialized storage for the link base's abstract Formatting property.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable()]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderIPPhoneAsLink : PlaceholderBaseLink
    {
        public override string DisplayName
        {
            get
            {
                return "IP phone as link";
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
            // A null FormattingRegex stays null here; otherwise the clone receives the result of
            // FormattingRegex.Clone rather than the same reference.
            return new PlaceholderIPPhoneAsLink() { ID = ID, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
        }

        [DataMember]
        public override EnumTextualPlaceholderFormatting Formatting
        {
            get;
            set;
        }
    }
}
