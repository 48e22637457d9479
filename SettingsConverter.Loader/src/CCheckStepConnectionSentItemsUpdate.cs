/*
 * A check step that finds a Sent Items Update service and calls DownloadSettings on it. Success
 * means the service answered; any exception, including none being found, gives Failure with that
 * exception kept.
 */
using System;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	internal class CCheckStepConnectionSentItemsUpdate : ICheckStep
	{
		private CSettingsConversion m_settings;

		public string Name
		{
			get
			{
				return Resources.IDS_CHECK_STEP_CONNECTION_SIU;
			}
		}

		public EnumStepResult Result { get; set; }

		public Exception ThrownException { get; private set; }

		public CCheckStepConnectionSentItemsUpdate(CSettingsConversion settings)
		{
			m_settings = settings;
			Result = EnumStepResult.NotPerformed;
		}

		public void Perform()
		{
			try
			{
				CCallerSentItemsUpdate cCallerSentItemsUpdate = new CCallerSentItemsUpdate();
				// Stored before the download call, so a reachable caller stays on the shared
				// settings even if DownloadSettings then fails.
				m_settings.CallerSentItemsUpdater = cCallerSentItemsUpdate;
				cCallerSentItemsUpdate.Service.DownloadSettings();
				Result = EnumStepResult.Success;
			}
			catch (Exception ex)
			{
				ThrownException = ex;
				Result = EnumStepResult.Failure;
			}
		}
	}
}
