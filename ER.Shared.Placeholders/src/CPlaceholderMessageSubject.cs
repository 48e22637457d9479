/*
 * Describes the message subject placeholder, available in plain text, HTML and RTF mail. Clone
 * returns a new instance with default settings.
 */
using System;
using System.Xml;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderMessageSubject : IPlaceholderDesc
	{
		public CPlaceholderMessageSubject(): base()
		{
			//- nothing here
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderMessageSubject();
		}

		public string DisplayName
		{
			get { return "Message Subject"; }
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
		/// Browsable(false) hides Formatting from property-grid style editors, though it is still
		/// serialized as an auto-property.
		/// </summary>
		[Browsable(false)]
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}
