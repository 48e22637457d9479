/*
 * Describes a recipient placeholder with a Formatting setting that Clone copies. It is present in
 * plain text, HTML and RTF mail.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderRecipientShort : IPlaceholderDesc
	{
		public CPlaceholderRecipientShort()
		{
			//- Nothing here
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderRecipientShort() { Formatting = Formatting };
		}

		public string DisplayName
		{
			// Shares this text with CPlaceholderRecipientAddress; only the serialized type in the
			// field's blob distinguishes the two.
			get { return "Recipient Address"; }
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
