/*
 * Describes a placeholder with no settings of its own, labelled "RT", whose counterpart
 * PlaceholderRtCloseTag carries "/RT". Clone copies only ID. The placeholder is accepted in plain
 * text, HTML and RTF and is not complex.
 */
#region Using directives
using System;
using ER.Shared.Common;
using System.ComponentModel;
using System.Runtime.Serialization;

#endregion

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderRtOpenTag : PlaceholderBase
    {
        #region Nested types

        

        #endregion

        #region Public properties

        #region interface IPlaceholderDesc
        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            // Same text as PlaceholderRtCloseTag's label, but without the slash.
            get { return "RT"; }
        }
        #endregion
        #region Public methods

        #region interface IPlaceholderDesc
        public override IPlaceholderDesc Clone()
        {
            // Only ID is assigned, because the class holds no other state of its own.
            return new PlaceholderRtOpenTag { ID = this.ID };
        }
        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // Accepts PlainText, HTML and RTF, and rejects every other value.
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
        #endregion
    }
}
