/*
 * Describes the fax-number-as-link placeholder. It is accepted in every mail format and is not
 * complex. It implements the Formatting property required by the link base and marks it for
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable()]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderFaxAsLink : PlaceholderBaseLink
    {
        public override string DisplayName
        {
            get
            {
                return "Fax as link";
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
            // The ?. keeps a null FormattingRegex null in the clone; when it is set, the clone
            // gets its own copy through FormattingRegex.Clone.
            return new PlaceholderFaxAsLink() { ID = ID, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
        }

        [DataMember]
        public override EnumTextualPlaceholderFormatting Formatting
        {
            get;
            set;
        }
    }
}
