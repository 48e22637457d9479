/*
 * Describes the settings-free sender photo placeholder, which only HTML mail supports; plain text
 * and RTF get false from ExistInFormat.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderSenderPhoto : IPlaceholderDesc
	{
		public string DisplayName
		{
			get{ return "Photo"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderSenderPhoto();
		}

		public bool ExistInFormat(EnumMailFormat format)
		{
			switch (format)
			{
				case EnumMailFormat.HTML: return true;
				default: return false;
			}
		}
	}
}
