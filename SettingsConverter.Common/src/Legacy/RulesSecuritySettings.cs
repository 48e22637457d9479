using System.Collections.Generic;
using System.DirectoryServices;
using System.Runtime.Serialization;

namespace Legacy.Version26.Security
{
    /// <summary>
    /// Who may manage the rules, as the engine's version 2.6 stores it; security is off when no
    /// one is named.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class RulesSecuritySettings
    {
        [DataMember]
        public bool SecurityEnabled { get; set; }

        [DataMember]
        public SecurityDescList AllowedUsers { get; set; }
    }

    [CollectionDataContract(Namespace = "http://www.calnelia.com")]
    [KnownType(typeof(SecurityDescUser))]
    [KnownType(typeof(SecurityDescGroup))]
    [KnownType(typeof(SecurityDescExternalUser))]
    public class SecurityDescList : List<ISecurityDesc>
    {
    }

    /// <summary>
    /// A user or group allowed to manage rules, with its rights.
    /// </summary>
    public interface ISecurityDesc
    {
        UserAccessRights Rights { get; set; }
    }

    /// <summary>
    /// A directory user or group, known by the distinguished name the directory gives its entry.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public abstract class SecurityDescDirectory : ISecurityDesc
    {
        /// <summary>
        /// Reads the entry, so an entry the directory does not have throws here.
        /// </summary>
        protected SecurityDescDirectory(DirectoryEntry entry)
        {
            DistinguishedName = (string)entry.Properties["distinguishedName"].Value;
            if (DistinguishedName == null)
                throw new DirectoryServicesCOMException("The directory has no entry at " + entry.Path);
        }

        [DataMember]
        public string DistinguishedName { get; private set; }

        [DataMember]
        public UserAccessRights Rights { get; set; }
    }

    [DataContract(Namespace = "http://www.calnelia.com")]
    public class SecurityDescUser : SecurityDescDirectory
    {
        public SecurityDescUser(DirectoryEntry entry) : base(entry)
        {
        }
    }

    [DataContract(Namespace = "http://www.calnelia.com")]
    public class SecurityDescGroup : SecurityDescDirectory
    {
        public SecurityDescGroup(DirectoryEntry entry) : base(entry)
        {
        }
    }

    /// <summary>
    /// A user outside the directory, signing in with its own name and password.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class SecurityDescExternalUser : ISecurityDesc
    {
        public SecurityDescExternalUser(string strUserName, string strPassword)
        {
            UserName = strUserName;
            Password = strPassword;
        }

        [DataMember]
        public string UserName { get; private set; }

        [DataMember]
        public string Password { get; private set; }

        [DataMember]
        public UserAccessRights Rights { get; set; }
    }

    /// <summary>
    /// A user's rights: managing the access rights themselves, and rights on single rules.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class UserAccessRights
    {
        [DataMember]
        public bool CanManageSecurity { get; set; }

        [DataMember]
        public List<RuleAccessRights> CustomRulesRights { get; set; } = new List<RuleAccessRights>();
    }

    /// <summary>
    /// The rights on one rule; Inherit takes the user's general rights instead.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class RuleAccessRights
    {
        public RuleAccessRights(string strRuleId)
        {
            RuleId = strRuleId;
        }

        [DataMember]
        public string RuleId { get; private set; }

        [DataMember]
        public bool CanDelete { get; set; }

        [DataMember]
        public bool CanEdit { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public bool Inherit { get; set; }
    }
}
