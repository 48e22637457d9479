/*
 * Describes the complex sender photo placeholder. It holds a picture dimension choice and an
 * integer width and height, each stored in a private field and exposed as a DataMember property.
 * Clone copies those three values and ID. The placeholder is offered for HTML mail only and
 * reports itself as complex, unlike the plain photo placeholder, which shares the label "Photo".
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderSenderPhotoComplex : PlaceholderBase
    {
        #region Nested types

        #endregion
       
        /// <summary>
        /// No initializer sets the backing field, so a new instance starts at the enum member with
        /// value 0.
        /// </summary>
        [DataMember]
        public EnumPictureDimensions PhotoDimensions { get { return m_photoDimensions; } set { m_photoDimensions = value; } }

        /// <summary>
        /// Starts at 0, and nothing here checks for negative or zero sizes.
        /// </summary>
        [DataMember]
        public Int32 Width { get { return m_width; } set { m_width = value; } }

        /// <summary>
        /// Starts at 0 and is not validated here.
        /// </summary>
        [DataMember]
        public Int32 Height { get { return m_height; } set { m_height = value; } }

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

        public override IPlaceholderDesc Clone()
        {
            // Width on the right-hand side of an object initializer is evaluated in the enclosing
            // scope, so it reads this.Width, just as this.Height does.
            return new PlaceholderSenderPhotoComplex
                       {
                           PhotoDimensions = this.PhotoDimensions,
                           Width           = Width,
                           Height          = this.Height,
                           ID              = this.ID,
                       };
        }
        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // Only HTML returns true. PlainText, RTF and any other value return false.
            switch (format)
            {
                case EnumMailFormat.HTML:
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
                // True, while PlaceholderSenderPhoto, with the same label, reports false.
                return true;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Backing fields are declared after the methods. Their defaults are the zero values of
        /// their types.
        /// </summary>
        private EnumPictureDimensions m_photoDimensions;
        private Int32 m_width;
        private Int32 m_height;
    }
}
