/*
 * Describes the message ID placeholder, with Formatting as its only setting. Clone copies it, and
 * the placeholder is available in plain text, HTML and RTF.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderMessageID : IPlaceholderDesc
	{
		public CPlaceholderMessageID()
		{
			//- nothing here
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderMessageID() { Formatting = Formatting };
		}

		public string DisplayName
		{
			get { return "Message ID"; }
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
		/// Starts at the zero value of EnumTextualPlaceholderFormatting until it is set.
		/// </summary>
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}
