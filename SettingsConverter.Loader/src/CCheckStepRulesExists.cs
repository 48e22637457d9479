/*
 * A check step that asks the Settings Storage engine for its current rules and warns when any
 * already exist.
 */
using System;
using System.Linq;
using Settings;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	internal class CCheckStepRulesExists : ICheckStep
	{
		private CSettingsConversion m_settings;

		public string Name
		{
			get
			{
				return Resources.IDS_CHECK_STEP_EXISTING_RULES;
			}
		}

		public EnumStepResult Result { get; set; }

		public Exception ThrownException { get; private set; }

		public CCheckStepRulesExists(CSettingsConversion settings)
		{
			m_settings = settings;
		}

		public void Perform()
		{
			try
			{
				// Needs the CallerSettingStorage stored by the connection step run earlier. If
				// that step failed before storing a caller, the null access throws and lands in
				// Failure.
				RuleDesc[] rules = m_settings.CallerSettingStorage.Service.DownloadRules(null);
				// Null and an empty array both count as no rules and give Success.
				if (rules == null || rules.Count() == 0)
				{
					Result = EnumStepResult.Success;
				}
				else
				{
					Result = EnumStepResult.Warning;
					ThrownException = new Exception(Resources.IDS_CHECK_STEP_WARNING_RULES_EXISTS);
				}
			}
			catch (Exception ex)
			{
				Result = EnumStepResult.Failure;
				ThrownException = ex;
			}
		}
	}
}
