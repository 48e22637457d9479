using System.Collections.Generic;

namespace SettingsConverter.Common
{
    /// <summary>
    /// The rules of the current format a conversion produced.
    /// </summary>
    public class CSettings
    {
        public List<Settings.RuleDesc> Rules { get; } = new List<Settings.RuleDesc>();
    }

    /// <summary>
    /// Everything a conversion produced; a part the old settings did not have stays null.
    /// </summary>
    public class CConversionResult
    {
        public CSettings EngineSettings { get; set; }

        public Legacy.Version29.SentItemsUpdate.SentItemsUpdaterSettings SentItemsUpdaterSettings { get; set; }

        public Settings.Advanced.AdvancedSettings AdvancedSettings { get; set; }

        public Legacy.Version26.Security.RulesSecuritySettings SecuritySettings { get; set; }

        public ER.Shared.Settings.Phrases.CKeywordDescContainer Phrases { get; set; }
    }
}
