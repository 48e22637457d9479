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
			return new CPlaceholderSenderEmailAsLink();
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
		
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}
