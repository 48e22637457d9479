/*
 * Declares two placeholders for message attachments, both limited to HTML, plain text and RTF and
 * neither complex. The single-name placeholder carries only its ID. The filenames placeholder adds
 * a mode that selects name, path or both, a formatting choice and optional regex formatting
 * settings. The filenames placeholder declares these formatting members itself rather than
 * inheriting them from the link base.
 */
using System;
using System.Runtime.Serialization;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    /// <summary>
    /// Marked only Serializable, with no data contract attribute, unlike the class below.
    /// </summary>
    [Serializable()]
    public class PlaceholderMessageAttachmentFilename : PlaceholderBase
    {
        public override string DisplayName
        {
            get
            {
                return "Original filename";
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // ID is the only state to copy.
            return new PlaceholderMessageAttachmentFilename() { ID = ID };
        }

        public override bool ExistInFormat(EnumMailFormat format)
        {
            switch (format)
            {
                case EnumMailFormat.HTML:
                case EnumMailFormat.PlainText:
                case EnumMailFormat.RTF:
                    return true;
                default:
                    return false;
            }
        }


        [System.ComponentModel.Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return false;
            }
        }
    }

    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderMessageAttachmentsFilenames : PlaceholderBase
    {
        public PlaceholderMessageAttachmentsFilenames()
            : base()
        {
            // Set only when the object is built with new; otherwise Mode holds the zero value,
            // which is OnlyName.
            Mode = EnumMode.NameAndPath;
        }

        [DataMember]
        public EnumMode Mode { get; set; }

        public override string DisplayName
        {
            get
            {
                return "Attachment filenames";
            }
        }

        /// <summary>
        /// The Description texts give each mode a readable label, which consumers of
        /// System.ComponentModel attributes can show instead of the member name.
        /// </summary>
        public enum EnumMode
        {
            [System.ComponentModel.Description("Only name")]
            OnlyName,
            [System.ComponentModel.Description("Only path")]
            OnlyPath,
            [System.ComponentModel.Description("Name and path")]
            NameAndPath
        }

        public override IPlaceholderDesc Clone()
        {
            // Mode and Formatting are enums and copy by value; FormattingRegex is cloned when
            // present and stays null when absent.
            return new PlaceholderMessageAttachmentsFilenames() { ID = ID, Mode = Mode, Formatting = Formatting, FormattingRegex = FormattingRegex?.Clone() };
        }

        /// <summary>
        /// The FormattingConverter type converter is attached to this property for
        /// System.ComponentModel consumers.
        /// </summary>
        [DataMember]
        [System.ComponentModel.TypeConverter(typeof(FormattingConverter))]
        public EnumTextualPlaceholderFormatting Formatting
        {
            get;
            set;
        }

        [DataMember]
        [System.ComponentModel.Browsable(false)]
        public RegexFormattingSettings FormattingRegex
        {
            get;
            set;
        }

        public override bool ExistInFormat(EnumMailFormat format)
        {
            switch (format)
            {
                case EnumMailFormat.HTML:
                case EnumMailFormat.PlainText:
                case EnumMailFormat.RTF:
                    return true;
                default:
                    return false;
            }
        }


        [System.ComponentModel.Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return false;
            }
        }
    }
}
