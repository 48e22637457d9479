/*
 * Describes the current date/time placeholder, which carries a single format string that starts as
 * month/day/year and is copied by Clone. It exists in plain text, HTML and RTF mail.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderDateTime : IPlaceholderDesc
	{
		public enum Props { Format };

		private string m_format= string.Empty;

		public CPlaceholderDateTime()
		{
			// Default pattern is a two-digit month, a two-digit day and a four-digit year.
			m_format = "MM/dd/yyyy";
		}

		public string Format
		{
			get { return m_format; }
			set{ m_format = value; }
		}

		public IPlaceholderDesc Clone()
		{
			CPlaceholderDateTime dt= new CPlaceholderDateTime();
			dt.Format= this.Format;
			return dt;
		}

		public string DisplayName
		{
			get { return "Current Date/Time"; }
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
