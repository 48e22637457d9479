/*
 * Builds a plain-text disclaimer. With user data the template goes through the pure-text parser;
 * without it the text is used as given. In both cases the demo marker is appended when
 * AddDemoMarker is set, and Value returns the result of the last Load.
 */
using C2Common;

namespace ER.Shared.RulesProcessor.Actions
{
	public class CDisclaimerTextPureText
	{
		string m_strDisclaimer;
		bool m_bAddDemoMarker = false;
		Common.IAgentLogFile m_logFile = null;
		string m_demoMarker;
		public CDisclaimerTextPureText(Common.IAgentLogFile logFile)
		{
			m_logFile = logFile;
		}

		public bool AddDemoMarker
		{
			get { return m_bAddDemoMarker; }
			set { m_bAddDemoMarker = value; }
		}

		/// <summary>
		/// Loads and forms dislaimer from the passed in objects.
		/// </summary>
		/// <param name="strDisclaimer">string. Clear text disclaimer.</param>
		/// <param name="userData">AD.UserAdData. Benefical if passed in.</param>
		public void Load(
			 string strDisclaimer
			 , AD.UserAdData userData
			 , IMessage message
			 , Common.IServicesContainer services
			 )
		{
			m_strDisclaimer = "";

			// With no user data there are no placeholder values, so the template is returned
			// unchanged.
			if (null == userData)
			{
				m_strDisclaimer = strDisclaimer;
				AddMarker();
				return;
			}

			Parser.CParserPureText parser = new Parser.CParserPureText();
			parser.Proceed(strDisclaimer, new Parser.CParserParams(userData, message, m_logFile, services));

			m_strDisclaimer = parser.Result;
			AddMarker();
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

		public string DemoMarker
		{
			get { return m_demoMarker; }
			set { m_demoMarker = value; }
		}
	}
}
