using SettingsConverter.Loader.SentItemsUpdateService;

namespace SettingsConverter.Loader
{
	internal static class CSentItemsUpdateExtensions
	{
		/// <summary>
		/// The settings as the Sent Items Updater service takes them.
		/// </summary>
		public static SentItemsUpdaterSettings ConvertToProxy(this Legacy.Version29.SentItemsUpdate.SentItemsUpdaterSettings settings)
		{
			return new SentItemsUpdaterSettings { ServiceActive = settings.ServiceActive, ReplaceOutlookCopy = settings.ReplaceOutlookCopy, CreateAllCopies = settings.CreateAllCopies };
		}
	}
}
