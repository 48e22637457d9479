using System;
using System.IO;
using System.Linq;
using ER.Engine.Settings;
using Legacy.Version26.Security;
using Legacy.Version29.SentItemsUpdate;
using Settings;
using Settings.Advanced;
using Settings.Exported;
using Settings.Phrases;
using Settings.Security;

namespace ER.Converter
{
    public interface IConversionLog
    {
        void LogErrorMessage(string strMessage);

        void LogInfoMessage(string strMessage);
    }

    /// <summary>
    /// Brings an engine's settings files to the newest version.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// Reads the settings files of a folder (ExchangeRules.3.xml, AdvancedSettings.xml,
        /// RulesSecurity.xml, PhrasesDatabase.xml, ExchangeRulesSentItemsUpdate.xml), each in the
        /// version it is written in, into the newest settings; a file that is missing leaves its
        /// part null, one that cannot be read throws.
        /// </summary>
        public ExportedSettings CollectExportedSettingsFromFolder(string strFolder, IConversionLog log)
        {
            ExportedSettings settings = new ExportedSettings();
            settings.RulesSettings = Load<RulesSettings>(strFolder, "ExchangeRules.3.xml", log);
            settings.AdvancedSettings = Load<AdvancedSettings>(strFolder, "AdvancedSettings.xml", log);
            settings.PhrasesSettings = Load<PhrasesSettings>(strFolder, "PhrasesDatabase.xml", log);
            settings.SentItemsUpdateSettings = Load<SentItemsUpdaterSettings>(strFolder, "ExchangeRulesSentItemsUpdate.xml", log);
            RulesSecuritySettings security = Load<RulesSecuritySettings>(strFolder, "RulesSecurity.xml", log);
            if (security != null)
                settings.SecuritySettings = Convert(security);
            return settings;
        }

        /// <summary>
        /// Brings the settings files of a data folder to the newest version in place: the
        /// version 2.6 access rights (RulesSecurity.xml) become SecuritySettings.xml; the other
        /// files are already kept in the version CollectExportedSettingsFromFolder reads.
        /// </summary>
        public void UpdateSettings(string strDataFolder, IConversionLog log)
        {
            RulesSecuritySettings security = Load<RulesSecuritySettings>(strDataFolder, "RulesSecurity.xml", log);
            if (security == null)
            {
                log.LogInfoMessage("The settings in " + strDataFolder + " are up to date.");
                return;
            }
            string strPath = Path.Combine(strDataFolder, "SecuritySettings.xml");
            log.LogInfoMessage("Writing " + strPath);
            new CSettingsLoaderT<SecuritySettings>(strPath).Store(Convert(security));
            File.Delete(Path.Combine(strDataFolder, "RulesSecurity.xml"));
        }

        private static T Load<T>(string strFolder, string strFileName, IConversionLog log) where T : class
        {
            string strPath = Path.Combine(strFolder, strFileName);
            if (!File.Exists(strPath))
                return null;
            log.LogInfoMessage("Reading " + strPath);
            return new CSettingsLoaderT<T>(strPath).Load();
        }

        /// <summary>
        /// Version 2.6 names each user allowed to manage rules with its rights; the newest version
        /// gives each of them a role of their own.
        /// </summary>
        private static SecuritySettings Convert(RulesSecuritySettings old)
        {
            SecuritySettings settings = new SecuritySettings { SecurityEnabled = old.SecurityEnabled };
            foreach (ISecurityDesc user in old.AllowedUsers ?? new SecurityDescList())
            {
                SecurityDescExternalUser external = user as SecurityDescExternalUser;
                SecurityRole role = new SecurityRole { ID = Guid.NewGuid().ToString() };
                role.Name = external != null ? external.UserName : ((SecurityDescDirectory)user).DistinguishedName;
                role.Members.Add(role.Name);
                role.ExternalPassword = external != null ? external.Password : null;
                if (user.Rights != null)
                {
                    role.CanManageSecurity = user.Rights.CanManageSecurity;
                    role.RulesRights.AddRange(user.Rights.CustomRulesRights.Select(r => new SecurityRuleRights { RuleId = r.RuleId, CanEdit = r.CanEdit, CanDelete = r.CanDelete, Visible = r.Visible, Inherit = r.Inherit }));
                }
                settings.Roles.Add(role);
            }
            return settings;
        }
    }
}
