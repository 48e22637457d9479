/*
 * Describes the sending server placeholder, available in plain text, HTML and RTF mail. Clone
 * returns a fresh instance.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderSendingServerName : IPlaceholderDesc
	{
		public CPlaceholderSendingServerName()
		{
			//- Nothing here
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderSendingServerName();
		}

		public string DisplayName
		{
			get { return "Sending server"; }
		}

		/// <summary>
		/// Browsable(false) keeps Formatting out of property-grid style editors, while it stays a
		/// serialized auto-property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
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
