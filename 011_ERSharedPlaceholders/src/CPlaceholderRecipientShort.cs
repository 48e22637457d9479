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
			CPlaceholderRecipientShort recipient = new CPlaceholderRecipientShort();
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
