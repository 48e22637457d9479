/*
 * Describes the original subject placeholder, available in plain text, HTML and RTF. Clone makes a
 * fresh instance.
 */
using System;
using System.Xml;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderOriginalSubject : IPlaceholderDesc
	{
		public CPlaceholderOriginalSubject() : base()
		{
			//- Nothing here
		}

		public string DisplayName
		{
			get { return "Original Subject"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderOriginalSubject();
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
		/// Browsable(false) hides this from property-grid style editors, yet as an auto-property
		/// its backing field is still part of the serialized state.
		/// </summary>
		[Browsable(false)]
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}
