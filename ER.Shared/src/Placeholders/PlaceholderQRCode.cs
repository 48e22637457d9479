#region Using directives

using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

#endregion

namespace ER.Shared.Placeholders
{
    [DataContract(Namespace=@"http://www.calnelia.com")]
    public class PlaceholderQRCode : PlaceholderBase
    {
        #region Public properties

        #region interface IPlaceholderDesc
        
        public override string DisplayName
        {
            get
            {
                return "QR Code image"; 
            }
        }

        #endregion

        [DataMember]
        public string TemplateContent { get; set; }

        [DataMember]
        public int Scale
        {
            get { return m_scale;  } 
            set { m_scale = value; }
        }

        [DataMember]
        public int Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        [DataMember]
        public int PhisicalSize
        {
            get { return m_phisicalSize; }
            set { m_phisicalSize = value; }
        }

        [DataMember]
        [Browsable(false)]
        public PlaceholdersCollection PlaceholdersContainer
        {
            get { return m_placeholdersContainer; }
            set { m_placeholdersContainer = value; }
        }
        #endregion

        /// <summary>
        /// Defaults set here also apply when a new instance is created, but DataContractSerializer
        /// skips field initializers on deserialization, so a member missing from the stored data
        /// comes back as null or 0 instead.
        /// </summary>
        private PlaceholdersCollection m_placeholdersContainer = new PlaceholdersCollection();
        private int m_scale = 2;
        private int m_version = 2;
        private int m_phisicalSize = 50;

        #region Public methods

        #region interface IPlaceholderDesc

        /// <summary>
        /// Copies the nested placeholders into a new collection, so edits to the clone's container
        /// do not reach the original.
        /// </summary>
        public override IPlaceholderDesc Clone()
        {
            return new PlaceholderQRCode
                {
                    TemplateContent = this.TemplateContent,
                    Scale = this.Scale,
                    Version = this.Version,
                    PhisicalSize = this.PhisicalSize ,
                    PlaceholdersContainer = new PlaceholdersCollection(m_placeholdersContainer),
                    ID = this.ID
                };
        }

        /// <summary>
        /// The QR code is only offered for HTML mail; plain text and RTF get nothing.
        /// </summary>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            return format == EnumMailFormat.HTML;
        }

        /// <summary>
        /// Complex placeholders carry their own settings beyond formatting; this one holds a
        /// template, sizes and nested placeholders.
        /// </summary>
        [Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return true;
            }
        }
        #endregion

        #endregion
    }
}
