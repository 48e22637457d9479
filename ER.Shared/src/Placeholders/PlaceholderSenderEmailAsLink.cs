/*
 * Describes the sender e-mail-as-link placeholder, a simple placeholder available in plain text,
 * HTML and RTF. It carries an enum Formatting choice, edited through FormattingConverter, and
 * optional regex settings. Clone copies ID, Formatting and the regex settings, the latter through
 * their own Clone when present.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

#endregion

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderSenderEmailAsLink : PlaceholderBase
    {
        #region Public properties

        #region interface IPlaceholderDesc
        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            get { return "E-mail as link"; }
        }
        #endregion

        #endregion
        #region Public methods

        #region interface IPlaceholderDesc

        public override IPlaceholderDesc Clone()
        {
            // A null FormattingRegex stays null. Otherwise the copy takes the value returned by
            // FormattingRegex.Clone.
            return new PlaceholderSenderEmailAsLink { ID = this.ID,     
                                                      Formatting=this.Formatting,
                                                      FormattingRegex=this.FormattingRegex!=null?this.FormattingRegex.Clone():null,
                                                    };
        }

        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // Unlike the sibling classes, the default case breaks out of the switch, and the false
            // comes from the return after it. The outcome is the same: only the three listed
            // formats give true.
            switch (format)
            {
                case EnumMailFormat.PlainText:
                case EnumMailFormat.HTML:
                case EnumMailFormat.RTF:

                    return true;

                default:
                    break;
            }

            return false;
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

        /// <summary>
        /// FormattingConverter shows this enum by its members' Description text and parses that
        /// text or the member name back.
        /// </summary>
        [DataMember]
        [TypeConverter(typeof(FormattingConverter))]
        public EnumTextualPlaceholderFormatting Formatting
        {
            get; set;

        }

        /// <summary>
        /// Not browsable, but still serialized.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        public RegexFormattingSettings FormattingRegex
        {
            get; set;
        }

        #endregion
        #endregion
	}
}
