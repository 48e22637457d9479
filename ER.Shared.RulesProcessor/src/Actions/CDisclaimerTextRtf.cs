/*
 * Builds an RTF disclaimer by loading the template into an RTF processor, filling in placeholders
 * from the user data, appending the demo marker as RTF at the end and reading the RTF back into
 * Value.
 */
using System;
using Parser = ER.Shared.RulesProcessor.Parser;
using RTF = ER.Shared.RulesProcessor.RTF;
using AD = ER.Shared.AD;

using C2Common;
using Common = ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Actions
{
	public class CDisclaimerTextRtf
	{
		string m_strDisclaimer;
		bool m_bAddDemoMarker = false;
		Common.IAgentLogFile m_logFile = null;
		string m_demoMarker;
		public CDisclaimerTextRtf(Common.IAgentLogFile logFile)
		{
			m_logFile = logFile;
		}

		public bool AddDemoMarker
		{
			get { return m_bAddDemoMarker; }
			set { m_bAddDemoMarker = value; }
		}

		/// <summary>
		/// Loads and forms disclaimer
		/// </summary>
		public void Load(string strDisclaimer, AD.UserAdData userData  
			 , IMessage message
			 , Common.IServicesContainer services
			 )
		{
			// Reset first, so a failed or empty Load never returns the previous disclaimer.
			m_strDisclaimer = string.Empty;

			try
			{
				m_logFile.LogInfoMessage("Creating RTF processor.", EnumC2LogFileLevel.Debug);
				using (RTF.CRtfProcessor rtf = new RTF.CRtfProcessor())
				{

					// With an empty template, the marker string, when enabled, becomes the whole
					// Value without going through the processor.
					if (string.IsNullOrEmpty(strDisclaimer))
					{
						m_logFile.LogInfoMessage("Empty disclaimer passed to loader. Exiting.", EnumC2LogFileLevel.Debug);
						if (m_bAddDemoMarker)
						{
							m_strDisclaimer = m_demoMarker;
						}
						return;
					}

					rtf.PutRTF(strDisclaimer);

					// Without user data the placeholders stay as they are; the trial marker is
					// still added.
					if (userData != null)
					{
						m_logFile.LogInfoMessage("Replacing placeholders.", EnumC2LogFileLevel.Debug);

						rtf.ReplacePlaceHolders(new Parser.CParserParams(userData, message, m_logFile, services));
					}

					if (m_bAddDemoMarker)
					{
						rtf.InsertRTF(RTF.EnumInsertPosition.AtTheEnd, m_demoMarker);
					}

					m_strDisclaimer = rtf.GetRTF();
				}
			}
			catch (Common.CTxTextControlCallerException ex)
			{
				m_logFile.LogInfoMessage(string.Format("Failed to load RTF disclaimer. {0}", ex.Message));
			}
			catch (Exception ex)
			{
				m_logFile.LogException(ex, "Failed to load RTF disclaimer.");
			}
		}

		public string Value
		{
			get { return m_strDisclaimer; }
		}

		public string DemoMarker
		{
			get { return m_demoMarker; }
			set { m_demoMarker = value; }
		}
	}
}
