/*
 * Describes the unique counter placeholder, a simple placeholder accepted in plain text, HTML and
 * RTF. It keeps a Formatting enum and regex settings that are serialized but hidden from the
 * property grid. Clone copies ID and both formatting members, with the regex settings duplicated
 * through their own Clone when they are not null.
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
    public class PlaceholderUniqueNumber : PlaceholderBase
    {
        /// <summary>
        /// Does nothing. DataContract deserialization bypasses it.
        /// </summary>
        public PlaceholderUniqueNumber()
        {
        }

        public override IPlaceholderDesc Clone()
        {
            // A null FormattingRegex stays null in the copy. Otherwise the copy receives the value
            // returned by FormattingRegex.Clone.
            return new PlaceholderUniqueNumber()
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
            get { return "Unique counter"; }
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
        /// Hidden from the grid despite the FormattingConverter attribute. The converter is used
        /// only where TypeDescriptor conversion is requested.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        [TypeConverter(typeof(FormattingConverter))]
        public EnumTextualPlaceholderFormatting Formatting
        {
            get; set;
        }

        /// <summary>
        /// Hidden but serialized.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        public RegexFormattingSettings FormattingRegex
        {
            get; set;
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
            // The three listed formats give true, and anything else gives false.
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
        #endregion
        #endregion
    }
}
