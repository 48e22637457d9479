using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderRecipientAddress : IPlaceholderDesc
	{
		public CPlaceholderRecipientAddress()
		{
			//- Nothing here
		}

		public IPlaceholderDesc Clone()
		{
			CPlaceholderRecipientAddress recipient = new CPlaceholderRecipientAddress();
			return recipient;
		}

		public string DisplayName
		{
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
				case EnumMailFormat.eMailFormatTextual: return true;
				case EnumMailFormat.eMailFormatHTML: return true;
				case EnumMailFormat.eMailFormatTXControlRuntime: return true;
				default: return false;
			}
		}
	}
}
