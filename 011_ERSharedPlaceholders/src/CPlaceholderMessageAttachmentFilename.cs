using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderMessageAttachmentFilename : IPlaceholderDesc
	{
		public string DisplayName
		{
			get { return "Original filename"; }
		}

		public IPlaceholderDesc Clone()
		{
			return new CPlaceholderMessageAttachmentFilename();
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
