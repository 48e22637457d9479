/*
 * Describes the original-sender placeholder, which has no settings of its own. It is limited to
 * HTML, plain text and RTF and is not complex.
 */
using ER.Shared.Common;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderOriginalSender : PlaceholderBase
    {
        public override string DisplayName
        {
            get
            {
                return "Original sender";
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // ID is the only state to copy.
            return new PlaceholderOriginalSender() { ID = ID };
        }

        /// <summary>
        /// Any format other than HTML, PlainText or RTF returns false.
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
