// Stand-in for the engine's SettingsStorage service (ER.Engine.Common.ISettingsStorage), which
// can't be had: it keeps what is uploaded as XML files in a folder per tenant (the folder itself
// for the default tenant) and answers Echo with the version it was started with.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ER.Engine.Common;
using ER.Engine.Settings;
using Settings;
using Settings.Advanced;
using Settings.Phrases;
using Settings.Security;

namespace EngineServices
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CSettingsStorageService : ISettingsStorage
    {
        public const string RulesFile = "ExchangeRules.3.xml";
        public const string AdvancedSettingsFile = "AdvancedSettings.xml";
        public const string SecuritySettingsFile = "SecuritySettings.xml";
        public const string PhrasesFile = "PhrasesDatabase.xml";

        private readonly string m_strFolder;

        private readonly string m_strVersion;

        public CSettingsStorageService(string strFolder, string strVersion)
        {
            m_strFolder = strFolder;
            m_strVersion = strVersion;
        }

        public string Echo(string strData)
        {
            return m_strVersion;
        }

        public void AddRule(string strTenant, RuleDesc rule)
        {
            Store(strTenant, RulesFile, new RulesSettings { Rules = DownloadRules(strTenant).Concat(new[] { rule }).ToArray() });
        }

        public RuleDesc[] DownloadRules(string strTenant)
        {
            string strPath = FilePath(strTenant, RulesFile);
            return File.Exists(strPath) ? new CSettingsLoaderT<RulesSettings>(strPath).Load().Rules : new RuleDesc[0];
        }

        public void UploadAdvancedSettings(AdvancedSettings settings)
        {
            Store(null, AdvancedSettingsFile, settings);
        }

        public void UploadRulesSecuritySettings(string strTenant, ItemsSnapshotT<SecurityRole> roles, bool bSecurityEnabled)
        {
            Store(strTenant, SecuritySettingsFile, new SecuritySettings { SecurityEnabled = bSecurityEnabled, Roles = new List<SecurityRole>(roles.Items) });
        }

        public void UploadPhrases(string strTenant, PhrasesSettings phrases)
        {
            Store(strTenant, PhrasesFile, phrases);
        }

        private string FilePath(string strTenant, string strFileName)
        {
            string strFolder = Path.Combine(m_strFolder, strTenant ?? string.Empty);
            Directory.CreateDirectory(strFolder);
            return Path.Combine(strFolder, strFileName);
        }

        private void Store<T>(string strTenant, string strFileName, T settings)
        {
            new CSettingsLoaderT<T>(FilePath(strTenant, strFileName)).Store(settings);
        }
    }
}
