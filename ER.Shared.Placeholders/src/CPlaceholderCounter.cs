/*
 * Describes a counter placeholder whose only setting is when its count resets. Clone copies that
 * setting, and the placeholder exists in plain text, HTML and RTF mail.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderCounter : IPlaceholderDesc
	{
		public enum EnumResetMode { never, daily, monthly, annually };

		public enum Props { ResetMode };

		/// <summary>
		/// Starts as never, the enum's zero value, until ResetMode is assigned.
		/// </summary>
		private EnumResetMode m_resetMode;

		public CPlaceholderCounter(): base()
		{
			//- Nothing here
		}

		public EnumResetMode ResetMode
		{
			get { return m_resetMode; }
			set { m_resetMode = value; }
		}

		public IPlaceholderDesc Clone()
		{
			CPlaceholderCounter counter= new CPlaceholderCounter();
			counter.ResetMode= this.ResetMode;
			return counter;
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

		public string DisplayName
		{
			get { return "Counter"; }
		}
	}
}
