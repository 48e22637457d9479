/*
 * Describes the message date placeholder, which holds a date-and-time format string that Clone
 * copies. It exists in plain text, HTML and RTF mail.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderMessageTime : IPlaceholderDesc
	{
		public enum Props { Format };

		private string m_format = string.Empty;

		public CPlaceholderMessageTime()
		{
			// Default pattern adds 24-hour hours and minutes to month/day/year, unlike the
			// date-only default of CPlaceholderDateTime.
			m_format = "MM/dd/yyyy HH:mm";
		}

		public string Format
		{
			get { return m_format; }
			set { m_format = value; }
		}

		public IPlaceholderDesc Clone()
		{
			CPlaceholderMessageTime dt = new CPlaceholderMessageTime();
			dt.Format = this.Format;
			return dt;
		}

		public string DisplayName
		{
			get { return "Message Date"; }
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
