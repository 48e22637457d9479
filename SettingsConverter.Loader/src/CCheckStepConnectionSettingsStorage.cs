/*
 * A check step that finds a Settings Storage engine and stores its caller on the shared settings
 * for later steps. Any exception, including none being found, gives Failure.
 */
using System;
using ER.Configuration;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	internal class CCheckStepConnectionSettingsStorage : ICheckStep
	{
		private CSettingsConversion m_settings;

		public string Name
		{
			get
			{
				return Resources.IDS_CHECK_STEP_CONNECTION_SETTINGS_STORAGE;
			}
		}

		public EnumStepResult Result { get; set; }

		public Exception ThrownException { get; private set; }

		public CCheckStepConnectionSettingsStorage(CSettingsConversion settings)
		{
			m_settings = settings;
			Result = EnumStepResult.NotPerformed;
		}

		public void Perform()
		{
			try
			{
				CCallerSettingsStorageNoAuth cCallerSettingsStorageNoAuth = new CCallerSettingsStorageNoAuth();
				m_settings.CallerSettingStorage = cCallerSettingsStorageNoAuth;
				string version = VersionChecker.GetVersion();
				// Outside stand-alone mode the constructor has already checked Echo, so a mismatch
				// here mainly shows up in stand-alone mode, where the configured address is never
				// echoed during construction. It gives Warning, not Failure.
				Result = ((cCallerSettingsStorageNoAuth.Service.Echo(version) != version) ? EnumStepResult.Warning : EnumStepResult.Success);
			}
			catch (Exception ex)
			{
				ThrownException = ex;
				Result = EnumStepResult.Failure;
			}
		}
	}
}
