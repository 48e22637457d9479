/*
 * Describes the web-page-with-http placeholder. It is built on PlaceholderBaseLink and also
 * implements IPlaceholderDescInternal. Like the web-page-as-link placeholder, it overrides
 * Formatting as a DataMember, relies on the inherited FormattingRegex, and is accepted in plain
 * text, HTML and RTF. Clone copies ID and both formatting members, with regex settings duplicated
 * through their own Clone when present.
 */
#region Using directives
using System;
using System.ComponentModel;
using ER.Shared.Common;
using System.Runtime.Serialization;

#endregion

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderSenderWebPageWithHttp : PlaceholderBaseLink, IPlaceholderDescInternal 
    {
        #region Public properties

        #region interface IPlaceholderDesc
        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            get { return "Web page with http"; }
        }
        #endregion

        #endregion
        #region Public methods

        #region interface IPlaceholderDesc

        public override IPlaceholderDesc Clone()
        {
            // A null FormattingRegex is passed through as null. Otherwise the result of its Clone
            // is assigned.
            return new PlaceholderSenderWebPageWithHttp
                       {
                           ID = this.ID,
                           Formatting = this.Formatting,
                           FormattingRegex = this.FormattingRegex != null ? this.FormattingRegex.Clone() : null,
                       };
        }

        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // PlainText, HTML and RTF return true, and any other value returns false.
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

        /// <summary>
        /// Overrides the base member and is marked DataMember here, so this class writes the value
        /// itself.
        /// </summary>
        [DataMember]
        public override EnumTextualPlaceholderFormatting Formatting { get; set; }

        #endregion

    }
}
