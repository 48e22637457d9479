using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ER.Shared.Settings;

namespace ExchangeRulesLib
{
    /// <summary>
    /// Settings of the first product generation: a settings container stored on its own in the
    /// file at ConfigFilePath, without the version written ahead of later settings files.
    /// </summary>
    public class CSettings
    {
        private CSettingsContainer m_container = new CSettingsContainer();

        public string ConfigFilePath { get; set; }

        public CRuleDescContainer RulesContainer
        {
            get { return m_container.RulesContainer; }
        }

        public CSettingsAdvanced AdvancedSettings
        {
            get { return m_container.AdvancedSettings; }
        }

        public CSettingsSentItemsUpdater SentItemsUpdate
        {
            get { return m_container.SentItemsUpdate; }
        }

        /// <summary>
        /// Throws when the file holds anything but a settings container.
        /// </summary>
        public void Load()
        {
            using (FileStream file = new FileStream(ConfigFilePath, FileMode.Open, FileAccess.Read))
            {
                m_container = (CSettingsContainer)new BinaryFormatter().Deserialize(file);
            }
        }
    }
}
