/*
 * Describes a short recipient placeholder with the same members and behaviour as
 * PlaceholderRecipientAddress: an enum Formatting edited through FormattingConverter, optional
 * regex settings, and availability in plain text, HTML and RTF. Its DisplayName text is the same
 * as PlaceholderRecipientAddress's, so code that must tell the two apart has to use the type.
 * Clone copies ID and both formatting members.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

#endregion

namespace ER.Shared.Placeholders
{
    /// <summary>
    /// Placeholder descriptor class for recipient address.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderRecipientShort : PlaceholderBase
    {
        /// <summary>
        /// Empty constructor. DataContract deserialization skips it.
        /// </summary>
        public PlaceholderRecipientShort()
        {
        }

        public override IPlaceholderDesc Clone()
        {
            // The copy gets the result of FormattingRegex.Clone when it is set, and null
            // otherwise.
            return new PlaceholderRecipientShort()
            {
                ID = this.ID,
                Formatting = this.Formatting,
                FormattingRegex = this.FormattingRegex != null ? this.FormattingRegex.Clone() : null,
            };
        }

        #region Public properties

        #region interface IPlaceholderDesc
        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            // Returns the same label as PlaceholderRecipientAddress.
            get { return "Recipient address"; }
        }

        /// <summary>
        /// Enum formatting choice shown and parsed through its Description text by
        /// FormattingConverter.
        /// </summary>
        [DataMember]
        [TypeConverter(typeof(FormattingConverter))]
        public EnumTextualPlaceholderFormatting Formatting
        {
            get;
            set;
        }

        /// <summary>
        /// Hidden from the property grid. It stays a DataMember.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        public RegexFormattingSettings FormattingRegex
        {
            get;
            set;
        }


        #endregion
        #endregion

        #region Public methods

        #region interface IPlaceholderDesc

        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // The three listed formats return true, and any other value returns false.
            switch (format)
            {
                case EnumMailFormat.PlainText:
                case EnumMailFormat.HTML:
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
                // Reported as a simple placeholder.
                return false;
            }
        }

        #endregion
        #endregion
    }
}
