/*
 * Describes the attachment-filenames-as-links placeholder, whose only setting is Formatting. Clone
 * carries that setting over, and the placeholder exists in plain text, HTML and RTF mail.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderMessageAttachmentsFilenamesAsLinks : IPlaceholderDesc
	{
		public string DisplayName
		{
			get { return "Attachment filenames as links"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderMessageAttachmentsFilenamesAsLinks() { Formatting = Formatting };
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

		/// <summary>
		/// Defaults to the zero value of EnumTextualPlaceholderFormatting.
		/// </summary>
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}
