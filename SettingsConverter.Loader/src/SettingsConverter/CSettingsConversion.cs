/*
 * Shared state for one conversion run: the settings file path, plus the service callers that the
 * connection check steps store for later steps to reuse.
 */
using ER.Engine.Common;

namespace SettingsConverter
{
	public class CSettingsConversion
	{
		public string SettingsFilePath { get; set; }

		internal CEngineCallerT<ISettingsStorage> CallerSettingStorage { get; set; }

		internal SettingsConverter.Loader.CCallerSentItemsUpdate CallerSentItemsUpdater { get; set; }

		public CSettingsConversion(string strSettingsFilePath)
		{
			SettingsFilePath = strSettingsFilePath;
		}

		public CSettingsConversion()
		{
		}
	}
}
