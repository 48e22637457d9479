/*
 * Describes a settings-free placeholder shown as "Original filename". Clone simply makes a fresh
 * instance, and the placeholder exists in plain text, HTML and RTF mail.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderMessageAttachmentFilename : IPlaceholderDesc
	{
		public string DisplayName
		{
			get { return "Original filename"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderMessageAttachmentFilename();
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
