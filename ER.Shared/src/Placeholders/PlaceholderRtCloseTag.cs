/*
 * Describes a placeholder with no settings of its own, labelled "/RT", alongside
 * PlaceholderRtOpenTag labelled "RT". Clone only carries over ID. The placeholder is accepted in
 * plain text, HTML and RTF and reports itself as simple.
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
    public class PlaceholderRtCloseTag : PlaceholderBase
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
            // The label differs from PlaceholderRtOpenTag's only by the leading slash.
            get { return "/RT"; }
        }
        #endregion

        #endregion
        #region Public methods

        #region interface IPlaceholderDesc

        public override IPlaceholderDesc Clone()
        {
            // ID is the only member this Clone assigns.
            return new PlaceholderRtCloseTag { ID = this.ID };
        }

        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // The listed three formats return true, and anything else returns false.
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
