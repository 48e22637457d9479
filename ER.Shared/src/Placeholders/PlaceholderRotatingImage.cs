/*
 * Describes a rotating image placeholder that points at a folder, a semicolon-separated file mask,
 * a random or sequential working mode, and a flag for searching subfolders. All four values sit in
 * private fields behind DataMember properties, and Clone copies them together with ID. The
 * placeholder is offered for HTML and RTF mail, not plain text, and reports itself as complex.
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
    public class PlaceholderRotatingImage : PlaceholderBase
    {
        #region Nested types

        /// <summary>
        /// The working mode field is never initialized, so a new instance starts in modeRandom, the
        /// member with value 0.
        /// </summary>
        [Serializable]
        public enum EnumWorkingMode
        {
            modeRandom,
            modeSequential
        };

        /// <summary>
        /// The member names match, one for one, the four settings properties FolderPath,
        /// WorkingMode, FileMask and SearchInSubfolders.
        /// </summary>
        public enum Props
        {
            FolderPath,
            WorkingMode,
            FileMask,
            SearchInSubfolders,
        }
        #endregion

        /// <summary>
        /// Starts as an empty string rather than null on constructed instances.
        /// </summary>
        private string m_strFolderPath = "";
        private EnumWorkingMode m_workingMode ;
        /// <summary>
        /// These defaults apply only to instances built with a constructor. DataContract
        /// deserialization skips field initializers, so a payload without FileMask leaves this
        /// null.
        /// </summary>
        private string m_strFileMask = @"*.jpg; *.jpeg; *.jpe; *.jfif; *.gif; *.png; *.bmp; *.dib";
        /// <summary>
        /// Defaults to false, so subfolders are not searched unless this is set.
        /// </summary>
        private bool m_bSearchInSubfolders;

        #region Public properties

        #region interface IPlaceholderDesc
        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            get { return "Rotating image"; }
        }
        #endregion

        [DataMember]
        public string FolderPath
        {
            get { return m_strFolderPath; }
            set { m_strFolderPath = value; }
        }

        [DataMember]
        public EnumWorkingMode WorkingMode
        {
            get { return m_workingMode; }
            set { m_workingMode = value; }
        }

        [DataMember]
        public string FileMask
        {
            get { return m_strFileMask; }
            set { m_strFileMask = value; }
        }

        [DataMember]
        public bool SearchInSubfolders
        {
            get { return this.m_bSearchInSubfolders; }
            set { this.m_bSearchInSubfolders = value; }
        }

        #endregion
        #region Public methods

        #region interface IPlaceholderDesc

        public override IPlaceholderDesc Clone()
        {
            // Clone reads the backing fields directly. The result matches reading through the
            // properties, because they are plain pass-throughs.
            return new PlaceholderRotatingImage
                {
                    FolderPath       = m_strFolderPath,
                    FileMask         = m_strFileMask,
                    WorkingMode      = m_workingMode,
                    SearchInSubfolders = this.m_bSearchInSubfolders,
                    ID = this.ID,
                };
        }

        
        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // HTML and RTF return true. PlainText and any other value fall to the default and
            // return false.
            switch (format)
            {
                case EnumMailFormat.HTML:
                    return true;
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
                    // Reported as complex, like the rotating text and QR code placeholders.
                    return true;
                }
            }

        #endregion
        #endregion
    }
}
