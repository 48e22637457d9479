using System.Runtime.Serialization;
using Legacy.Version29.SentItemsUpdate;
using Settings.Advanced;
using Settings.Phrases;
using Settings.Security;

namespace Settings.Exported
{
    /// <summary>
    /// An engine's settings in the newest version, each part null when there was none. The
    /// Sent Items Updater still keeps its version 2.9 settings.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class ExportedSettings
    {
        [DataMember]
        public RulesSettings RulesSettings { get; set; }

        [DataMember]
        public AdvancedSettings AdvancedSettings { get; set; }

        [DataMember]
        public SecuritySettings SecuritySettings { get; set; }

        [DataMember]
        public PhrasesSettings PhrasesSettings { get; set; }

        [DataMember]
        public SentItemsUpdaterSettings SentItemsUpdateSettings { get; set; }
    }
}
