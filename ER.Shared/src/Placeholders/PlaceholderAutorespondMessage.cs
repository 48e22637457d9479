/*
 * Describes the autorespond-message placeholder, which has no settings of its own. It has a fixed
 * display name, is accepted in every mail format and is not complex.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderAutorespondMessage : PlaceholderBase
    {
        public override string DisplayName
        {
            get
            {
                return "Autorespond message";
            }
        }

        /// <summary>
        /// ID is the only state there is to carry over.
        /// </summary>
        public override IPlaceholderDesc Clone()
        {
            return new PlaceholderAutorespondMessage() { ID = ID };
        }

        /// <summary>
        /// Returns true for any format value, not only HTML, PlainText and RTF.
        /// </summary>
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


    }
}
