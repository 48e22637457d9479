using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderOriginalRecipient : IPlaceholderDesc
	{
		public string DisplayName
		{
			get { return "Original recipient"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderOriginalRecipient();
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
