// Stand-in for the Sent Items Updater service, which can't be had: it keeps the uploaded settings
// in an XML file and answers Echo with the version it was started with.
using System.IO;
using System.ServiceModel;
using ER.Engine.Settings;
using SettingsConverter.Loader.SentItemsUpdateService;

namespace EngineServices
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CSentItemsUpdaterService : ISentItemsUpdater
    {
        public const string SettingsFile = "SentItemsUpdater.xml";

        private readonly string m_strFilePath;

        private readonly string m_strVersion;

        public CSentItemsUpdaterService(string strFolder, string strVersion)
        {
            m_strFilePath = Path.Combine(strFolder, SettingsFile);
            m_strVersion = strVersion;
        }

        public string Echo(string strData)
        {
            return m_strVersion;
        }

        /// <summary>
        /// The settings last uploaded; the service's defaults (not active) before.
        /// </summary>
        public SentItemsUpdaterSettings DownloadSettings()
        {
            return File.Exists(m_strFilePath) ? new CSettingsLoaderT<SentItemsUpdaterSettings>(m_strFilePath).Load() : new SentItemsUpdaterSettings();
        }

        public void UploadSettings(SentItemsUpdaterSettings settings)
        {
            new CSettingsLoaderT<SentItemsUpdaterSettings>(m_strFilePath).Store(settings);
        }
    }
}
