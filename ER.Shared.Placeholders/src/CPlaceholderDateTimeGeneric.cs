/*
 * Describes a date/time placeholder whose display name, custom data and format-support rule are
 * supplied by the caller. When the optional callback is set, it alone decides ExistInFormat; when
 * it is null, the plain text, HTML and RTF default applies. Clone passes all three values to the
 * new instance's constructor, so the copy holds the same custom data object and callback
 * references rather than copies of them.
 */
using System;
using ER.Shared.Common;
using C2Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderDateTimeGeneric : IPlaceholderDesc
	{
		private object m_customData;

		protected string m_format = string.Empty;
		protected string m_strDisplayName;
		/// <summary>
		/// Serialized along with the rest of the instance, as is m_customData, so when not null
		/// both must be serializable for CPlaceholderHelper.PlaceholderToBlob to succeed.
		/// </summary>
		private Function<EnumMailFormat, bool> m_callbackSupportsMailFormat;

		public CPlaceholderDateTimeGeneric(string strDisplayName, object customData)
		{
			m_format = "MM/dd/yyyy";
			m_strDisplayName= strDisplayName;
			m_customData = customData;
		}

		public CPlaceholderDateTimeGeneric(string strDisplayName, object customData, Function<EnumMailFormat, bool> callbackSupportsMailFormat)
		{
			m_format = "MM/dd/yyyy";
			m_strDisplayName= strDisplayName;
			m_customData = customData;
			m_callbackSupportsMailFormat = callbackSupportsMailFormat;
		}

		public string Format
		{
			get { return m_format; }
			set { m_format = value; }
		}

		public object CustomData
		{
			get { return m_customData; }
			set { m_customData = value; }
		}

		public Function<EnumMailFormat, bool> CallbackSupportsMailFormat
		{
			get { return m_callbackSupportsMailFormat; }
			set { m_callbackSupportsMailFormat = value; }
		}

		public IPlaceholderDesc Clone()
		{
			CPlaceholderDateTimeGeneric dt = new CPlaceholderDateTimeGeneric(m_strDisplayName, m_customData, m_callbackSupportsMailFormat);
			dt.Format = this.Format;
			return dt;
		}

		public string DisplayName
		{
			get { return m_strDisplayName; }
		}

		public bool ExistInFormat(EnumMailFormat format)
		{
			if(CallbackSupportsMailFormat != null)
				return CallbackSupportsMailFormat(format);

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
