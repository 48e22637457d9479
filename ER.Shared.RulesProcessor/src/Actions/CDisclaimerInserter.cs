using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ER.Shared.RulesProcessor.Services;
using ER.Shared.RulesProcessor.Support;

namespace ER.Shared.RulesProcessor.Actions
{
	public abstract class CDisclaimerInserter
	{
		public CDisclaimerInserter(IRulesProcessorContext context, CRuleActionInsertDisclaimer action, IMessage message)
		{
			m_context = context;
			m_action = action;
			m_message = message;
		}

		public abstract void Proceed();

		/// <summary>
		/// If set to true all demo markers in a rule will be ignored. Will not be inserted.
		/// </summary>
		public bool IgnoreMarkers 
		{
			get { return m_bIgnoreMarkers; }
			set { m_bIgnoreMarkers = value; }
		}

		protected CRuleActionInsertDisclaimer m_action;
		protected IRulesProcessorContext m_context;
		protected IMessage m_message;

		private bool m_bIgnoreMarkers = false;

		/// <summary>
		/// This method gets its own instance of service
		/// </summary>
		protected CServiceDisclaimerFinder GetDisclaimerFinderService()
		{
			CServiceDisclaimerFinder finder = m_context.Services.FindService<CServiceDisclaimerFinder>();
			if (finder == null)
			{
				finder = new CServiceDisclaimerFinder();
				m_context.Services.AddService(finder);
			}

			return finder;
		}
	}
}
