using System.Configuration;

namespace SettingsConverter.Loader.Properties
{
	/// <summary>
	/// The services' addresses in stand-alone mode (the engine on this machine); the program's
	/// .config file may set others.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		[ApplicationScopedSetting]
		[DefaultSettingValue("http://127.0.0.1:18731/ER.Engine/SettingsStorage/NoAuth")]
		public string AddressSettingsStorage
		{
			get { return (string)this["AddressSettingsStorage"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("http://127.0.0.1:18731/ER.SentItemsUpdater")]
		public string AddressSentItemsUpdate
		{
			get { return (string)this["AddressSentItemsUpdate"]; }
		}
	}
}
