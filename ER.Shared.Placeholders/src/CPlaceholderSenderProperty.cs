/*
 * Describes a sender property placeholder whose display name is fixed at construction and whose
 * Formatting can be set. Clone passes the name to the constructor and copies Formatting. It exists
 * in plain text, HTML and RTF.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderSenderProperty : IPlaceholderDesc
	{
		/// <summary>
		/// There is no setter, so only the constructor assigns it.
		/// </summary>
		private string		m_strDisplayName;

		public CPlaceholderSenderProperty(string strDisplayName)
		{
			m_strDisplayName = strDisplayName;
		}

		public IPlaceholderDesc Clone()
		{
			CPlaceholderSenderProperty property = new CPlaceholderSenderProperty(m_strDisplayName);
			property.Formatting = this.Formatting;
			return property;
		}

		public string DisplayName
		{
			get { return m_strDisplayName; }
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
				case EnumMailFormat.PlainText: return true;
				case EnumMailFormat.HTML: return true;
				case EnumMailFormat.RTF: return true;
				default: return false;
			}
		}
	}
}
