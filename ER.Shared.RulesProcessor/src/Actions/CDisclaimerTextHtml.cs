/*
 * Turns an HTML disclaimer template into the HTML that gets inserted. Load can cut the template
 * down to its body content, runs it through the HTML parser for placeholders and image paths, and
 * appends the demo marker. It then entity-encodes the result and ends it with a line break. The
 * properties set before Load decide which of these steps run, and Value returns the outcome of the
 * last Load.
 */
using System;
using Parser=ER.Shared.RulesProcessor.Parser;
using AD = ER.Shared.AD;
using Html = ER.Shared.Html;
using Common = ER.Shared.Common;

using C2Common;
using ER.Shared.RulesProcessor.Utils;

namespace ER.Shared.RulesProcessor.Actions
{
	public class CDisclaimerTextHtml
	{
		string m_strDisclaimer;
		bool m_bAddDemoMarker = false;
		Common.IAgentLogFile m_logFile = null;
		bool m_bParseImages = true;
		bool m_bHexHtmlEntities = true;
		protected bool m_bExtractHtmlBody = true;
		bool m_bEncodeHtmlEntities = true;
		string m_demoMarker;

		public CDisclaimerTextHtml(bool bHexHtmlEntities, Common.IAgentLogFile logFile)
		{
			m_logFile = logFile;
			m_bHexHtmlEntities = bHexHtmlEntities;
		}

		public bool AddDemoMarker
		{
			get { return m_bAddDemoMarker; }
			set { m_bAddDemoMarker = value; }
		}

		/// <summary>
		/// Loads and forms dislaimer from the passed in objects.
		/// </summary>
		/// <param name="strDisclaimerText">string. Clear text disclaimer.</param>
		/// <param name="userData">AD.UserAdData. Benefical if passed in.</param>
		public void Load(
			  string strDisclaimerText
			 , string strHtmlBaseUrl
			 , AD.UserAdData userData
			 , IMessage message
			 , Parser.CContentImagesContainer contentImages
			 , Common.IServicesContainer services
			 )
		{
			// With no custom calculator, the parser keeps its own placeholder handling.
			Load(strDisclaimerText, strHtmlBaseUrl, userData, message, contentImages, services, null);
		}
		public void Load(
			  string strDisclaimerText 
			 , string strHtmlBaseUrl
			 , AD.UserAdData userData
			 , IMessage message
			 , Parser.CContentImagesContainer contentImages
			 , Common.IServicesContainer services
			 , Parser.IPlaceholderValueCalculator placeholdersCalculator 
			 )
		{
			m_strDisclaimer = "";

			// An empty template, or one whose body is empty after trimming, gives only the marker
			// or an empty string. That result is always entity-encoded, whatever
			// EncodeHtmlEntities says, and gets no trailing <br>.
			if (string.IsNullOrEmpty(strDisclaimerText))
			{
				AddMarker();
				m_strDisclaimer = CHtmlHelpers.EncodeHtmlEntities(m_strDisclaimer, m_bHexHtmlEntities);
				return;
			}

			if (m_bExtractHtmlBody)
			{
				strDisclaimerText = CHtmlHelpers.ExtractHtmlBody(strDisclaimerText, true).Trim();
			}

			if (strDisclaimerText.Length < 1)
			{
				AddMarker();
				m_strDisclaimer = CHtmlHelpers.EncodeHtmlEntities(m_strDisclaimer, m_bHexHtmlEntities);
				return;
			}

			// Parsing runs when user data exists, for placeholders, or when a base URL is given,
			// for images. For example, no user data plus a base URL still fixes image paths but
			// leaves placeholders as they are.
			bool bPlaceholdersParsingEnabled = (null != userData);
			if (!bPlaceholdersParsingEnabled && string.IsNullOrEmpty(strHtmlBaseUrl))
			{
				// Nothing to be done. Base HTML url is required to fix relative-to-absolute images paths.
				m_strDisclaimer = strDisclaimerText;
			}
			else
			{

				Parser.CParserHtml parser = new Parser.CParserHtml(strHtmlBaseUrl, contentImages);
				parser.ReplacePlaceholders = bPlaceholdersParsingEnabled;
				parser.ProcessImages = m_bParseImages;
				if (placeholdersCalculator != null)
				{
					parser.CustomPlaceholdersCalculator = placeholdersCalculator;
				}
				parser.Proceed(strDisclaimerText, new Parser.CParserParams(userData, message, m_logFile, services));

				m_strDisclaimer = parser.Result;
			}

			// The marker is appended before encoding, so its characters are encoded along with the
			// disclaimer.
			AddMarker();

			if (m_bEncodeHtmlEntities)
			{
				m_strDisclaimer = CHtmlHelpers.EncodeHtmlEntities(m_strDisclaimer, m_bHexHtmlEntities);
			}

			if (m_bExtractHtmlBody)
			{
				// The <br> is added after encoding so that it stays real markup.
				m_strDisclaimer += "<br>";
			}
		}

		private void AddMarker()
		{
			if (m_bAddDemoMarker)
			{
				m_strDisclaimer += m_demoMarker;
			}
		}

		public string Value
		{
			get { return m_strDisclaimer; }
		}

		public bool ParseImages
		{
			get { return m_bParseImages; }
			set { m_bParseImages = value; }
		}

		public bool ExtractHtmlBody
		{
			get { return m_bExtractHtmlBody; }
			set { m_bExtractHtmlBody = value; }
		}

		public bool EncodeHtmlEntities
		{
			get { return m_bEncodeHtmlEntities; }
			set { m_bEncodeHtmlEntities = value; }
		}

		public string DemoMarker
		{
			get { return m_demoMarker; }
			set { m_demoMarker = value; }
		}
	}
}
