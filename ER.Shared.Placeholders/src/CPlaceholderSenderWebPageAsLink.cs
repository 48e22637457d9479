/*
 * Describes the sender web-page-as-link placeholder, with one setting, Formatting, that Clone
 * keeps. It is supported in plain text, HTML and RTF mail.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderSenderWebPageAsLink : IPlaceholderDesc
	{
		public string DisplayName
		{
			get { return "Web page as link"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderSenderWebPageAsLink() { Formatting = Formatting };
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
		/// Defaults to the zero value of EnumTextualPlaceholderFormatting until assigned.
		/// </summary>
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}
