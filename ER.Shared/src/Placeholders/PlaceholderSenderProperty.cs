/*
 * Describes a placeholder for a named sender property. The name passed to the constructor, with
 * surrounding braces removed, becomes both PropertyName and DisplayName. An enum Formatting
 * choice, edited through FormattingConverter, and optional regex settings shape the output. Clone
 * rebuilds the object through the same constructor and then copies ID and both formatting members.
 * The placeholder is accepted in plain text, HTML and RTF.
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
    public class PlaceholderSenderProperty : PlaceholderBase
    {
        /// <summary>
        /// There is no parameterless constructor. DataContract deserialization does not need one,
        /// because it creates objects without running constructors.
        /// </summary>
        public PlaceholderSenderProperty(string strDisplayName)
        {
            // Trim removes every leading and trailing brace, so "{Title}" and "{{Title}}" both
            // become "Title", while "A{B}" becomes "A{B". strDisplayName must not be null, since
            // Trim is called on it.
            m_strDisplayName = strDisplayName.Trim(new char[] { '{', '}' });
        }

        public override IPlaceholderDesc Clone()
        {
            // The name goes back through the constructor and is trimmed again, so a name set
            // through PropertyName as "{X}" comes out in the copy as "X".
            return new PlaceholderSenderProperty(this.m_strDisplayName)
                       {
                           ID = this.ID,
                           Formatting = this.Formatting,
                           FormattingRegex = this.FormattingRegex != null ? this.FormattingRegex.Clone() : null,
                       };
        }

        private string m_strDisplayName;
        #region Public properties

        /// <summary>
        /// ReadOnly(true) only affects the property grid. The setter still writes the field
        /// directly, without trimming.
        /// </summary>
        [DataMember]
        [ReadOnly(true)]
        public string PropertyName { get { return m_strDisplayName; } set { m_strDisplayName = value; } }


        #region interface IPlaceholderDesc

        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // Shares its field with PropertyName, so changing one changes the other.
                return this.m_strDisplayName;
            }
        }

        [DataMember]
        [TypeConverter(typeof(FormattingConverter))]
        public EnumTextualPlaceholderFormatting Formatting
        {
            get; set;

        }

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
                return false;
            }
        }
        #endregion

        #endregion

    }
}
