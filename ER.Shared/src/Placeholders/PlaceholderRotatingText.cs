/*
 * Describes a rotating text placeholder with the same folder, mask, working-mode and subfolder
 * settings as the rotating image placeholder, plus an enum Formatting choice and optional regex
 * settings. The default mask is a single text-file pattern, and a second constructor lets the
 * caller supply another mask. Clone copies all six settings and ID. Regex settings are duplicated
 * through their own Clone when present. The placeholder is accepted in plain text, HTML and RTF
 * and reports itself as complex.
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
    public class PlaceholderRotatingText : PlaceholderBase
    {
        #region Nested types

        /// <summary>
        /// No field sets the mode, so new instances start at modeRandom, value 0.
        /// </summary>
        [Serializable]
        public enum EnumWorkingMode
        {
            modeRandom,
            modeSequential
        };

        /// <summary>
        /// The member names match this class's FolderPath, WorkingMode, FileMask and
        /// SearchInSubfolders properties.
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
        /// Empty string on constructed instances. A deserialized payload that omits FolderPath
        /// leaves it null, because DataContract deserialization skips field initializers.
        /// </summary>
        private string m_strFolderPath = "";
        private EnumWorkingMode m_workingMode ;
        /// <summary>
        /// The default mask; the single-argument constructor replaces it.
        /// </summary>
        private string m_strFileMask = @"*.txt";
        private bool m_bSearchInSubfolders;

        public PlaceholderRotatingText()
        {
        }

        /// <summary>
        /// The given mask is stored as is, with no trimming or checks, so passing null leaves
        /// FileMask null.
        /// </summary>
        public PlaceholderRotatingText(string strFileMask)
        {
            m_strFileMask = strFileMask;
        }

        #region Public properties

        #region interface IPlaceholderDesc
        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            get { return "Rotating text"; }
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
        /// <summary>
        /// True groups this with the complex placeholders, unlike the plain text-valued ones.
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
        #region Public methods

        #region interface IPlaceholderDesc

        public override IPlaceholderDesc Clone()
        {
            // Object initializer assignments run in the order written. Each target is a simple
            // setter, so the order has no effect on the result.
            return new PlaceholderRotatingText
                {
                    FolderPath         = m_strFolderPath,
                    FileMask           = m_strFileMask,
                    WorkingMode        = m_workingMode,
                    SearchInSubfolders = this.m_bSearchInSubfolders,
                    ID                 = this.ID,
                    Formatting         = this.Formatting,
                    FormattingRegex    = this.FormattingRegex != null ? this.FormattingRegex.Clone() : null,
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

        /// <summary>
        /// Declared after the methods but serialized like the other DataMembers.
        /// FormattingConverter shows and parses it by the enum member's Description text.
        /// </summary>
        [DataMember]
        [TypeConverter(typeof(FormattingConverter))]
        public EnumTextualPlaceholderFormatting Formatting
        {
            get; set;
        }

        /// <summary>
        /// Hidden from the property grid. Clone copies it only through its own Clone and keeps null
        /// as null.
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
