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
				case EnumMailFormat.eMailFormatTextual: return true;
				case EnumMailFormat.eMailFormatHTML: return true;
				case EnumMailFormat.eMailFormatTXControlRuntime: return true;
				default: return false;
			}
		}

		[Browsable(false)]
		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}
