using System.Collections.Generic;
using System.Runtime.Serialization;
using ER.Shared.Settings.Phrases;

namespace Settings
{
    /// <summary>
    /// The rules of the current format, as the engine stores them (ExchangeRules.3.xml).
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class RulesSettings
    {
        [DataMember]
        public RuleDesc[] Rules { get; set; }
    }
}

namespace Settings.Phrases
{
    /// <summary>
    /// The phrases (keywords) the rules' keyword conditions share.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PhrasesSettings
    {
        public PhrasesSettings(CKeywordDescContainer phrases)
        {
            Phrases = phrases;
        }

        [DataMember]
        public CKeywordDescContainer Phrases { get; private set; }
    }
}

namespace Settings.Security
{
    /// <summary>
    /// Who may manage the rules: security is on when SecurityEnabled, and then only the roles'
    /// members may.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class SecuritySettings
    {
        [DataMember]
        public bool SecurityEnabled { get; set; }

        [DataMember]
        public List<SecurityRole> Roles { get; set; } = new List<SecurityRole>();
    }

    /// <summary>
    /// Members sharing the same rights: directory users and groups by distinguished name,
    /// users outside the directory by their name and password.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class SecurityRole
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<string> Members { get; set; } = new List<string>();

        [DataMember]
        public string ExternalPassword { get; set; }

        [DataMember]
        public bool CanManageSecurity { get; set; }

        [DataMember]
        public List<SecurityRuleRights> RulesRights { get; set; } = new List<SecurityRuleRights>();
    }

    /// <summary>
    /// A role's rights on one rule; Inherit takes the role's general rights instead.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class SecurityRuleRights
    {
        [DataMember]
        public string RuleId { get; set; }

        [DataMember]
        public bool CanEdit { get; set; }

        [DataMember]
        public bool CanDelete { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public bool Inherit { get; set; }
    }
}
