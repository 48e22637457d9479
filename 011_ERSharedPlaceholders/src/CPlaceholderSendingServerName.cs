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
			CPlaceholderSendingServerName placeholder = new CPlaceholderSendingServerName();
			return placeholder;
		}

		public string DisplayName
		{
			get { return "Sending server"; }
		}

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
				case EnumMailFormat.eMailFormatTextual: return true;
				case EnumMailFormat.eMailFormatHTML: return true;
				case EnumMailFormat.eMailFormatTXControlRuntime: return true;
				default: return false;
			}
		}
	}
}
