/*
 * Describes a QR code image placeholder holding a template string, a markup string and three
 * integer settings; Clone copies all five to the new instance. It exists only in HTML mail, and
 * plain text and RTF report false.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderQRCode : IPlaceholderDesc
	{
		private string m_strQRCodeTemplate = "";
		private string m_strQRCodeMarkup = "";
		private int m_scale = 2;
		private int m_version = 2;
		private int m_phisicalSize= 200;

		public string DisplayName
		{
			get { return "QR Code image"; }
		}

		public string QRCodeTemplate
		{
			get { return m_strQRCodeTemplate; }
			set { m_strQRCodeTemplate = value; }
		}

		public string QRCodeMarkup
		{
			get { return m_strQRCodeMarkup; }
			set { m_strQRCodeMarkup = value; }
		}

		public int Scale
		{
			get { return m_scale; }
			set { m_scale = value; }
		}

		public int Version
		{
			get { return m_version; }
			set{ m_version = value; }
		}

		public int PhisicalSize
		{
			get { return m_phisicalSize; }
			set { m_phisicalSize = value; }
		}

		public IPlaceholderDesc Clone()
		{
			CPlaceholderQRCode qrCode = new CPlaceholderQRCode();
			qrCode.QRCodeTemplate = this.QRCodeTemplate;
			qrCode.QRCodeMarkup = this.QRCodeMarkup;
			qrCode.Scale = this.Scale;
			qrCode.Version = this.Version;
			qrCode.PhisicalSize = this.PhisicalSize;
			return qrCode;
		}


		/// <summary>
		/// HTML is the single format accepted; every other EnumMailFormat value falls through to
		/// false.
		/// </summary>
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
