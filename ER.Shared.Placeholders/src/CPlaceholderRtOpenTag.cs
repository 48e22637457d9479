/*
 * Describes the open tag placeholder. The display name "RT" yields the field text "{RT}", which
 * CPlaceholderHelper turns into a C2RTOpen token, so the name must stay as it is.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderRtOpenTag : IPlaceholderDesc
	{
		public string DisplayName
		{
			get { return "RT"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderRtOpenTag();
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
