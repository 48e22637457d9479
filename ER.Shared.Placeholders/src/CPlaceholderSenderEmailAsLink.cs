/*
 * Describes the sender e-mail-as-link placeholder, whose one setting, Formatting, Clone copies. It
 * exists in plain text, HTML and RTF mail.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderSenderEmailAsLink : IPlaceholderDesc
	{
		public string DisplayName
		{
			get { return "E-mail as link"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderSenderEmailAsLink() { Formatting = Formatting };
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
