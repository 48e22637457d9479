/*
 * Describes an attachment-filenames placeholder with two settings: a name/path mode and a textual
 * formatting value. Clone copies both, and the placeholder exists in plain text, HTML and RTF
 * mail.
 */
using System;
using System.Xml;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderMessageAttachmentsFilenames : IPlaceholderDesc
	{
		public enum EnumMode
		{
			/// <summary>
			/// Description texts give each mode a readable label, for example "Name and path" for
			/// NameAndPath.
			/// </summary>
			[Description("Only name")]
			OnlyName,
			[Description("Only path")]
			OnlyPath,
			[Description("Name and path")]
			NameAndPath
		}

		public CPlaceholderMessageAttachmentsFilenames()
		{
			Mode = EnumMode.NameAndPath;
		}

		public EnumMode Mode
		{
			get;
			set;
		}

		public string DisplayName
		{
			get { return "Attachment filenames"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderMessageAttachmentsFilenames() { Mode = Mode, Formatting = Formatting };
		}
		
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}

		public bool ExistInFormat(EnumMailFormat format)
		{
			switch (format)
			{
				case EnumMailFormat.PlainText: return true;
				case EnumMailFormat.HTML: return true;
				case EnumMailFormat.RTF: return true;
				default: return false;
			}
		}
	}
}
