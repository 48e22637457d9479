#region Using directives
using System;
using ER.Shared.Common;
using System.ComponentModel;
using System.Runtime.Serialization;

#endregion

namespace ER.Shared.Placeholders
{
    /// <summary>
    /// Photo with no size settings; see PlaceholderSenderPhotoComplex for the sized variant.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderSenderPhoto : PlaceholderBase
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
            get { return "Photo"; }
        }
        #endregion

        #endregion
        #region Public methods

        #region interface IPlaceholderDesc

        /// <summary>
        /// Only ID is copied; there is nothing else to copy.
        /// </summary>
        public override IPlaceholderDesc Clone()
        {
            return new PlaceholderSenderPhoto { ID = this.ID };
        }
        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // Photos are HTML only.
            switch (format)
            {
                case EnumMailFormat.HTML:

                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Simple: no size settings, unlike PlaceholderSenderPhotoComplex.
        /// </summary>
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
