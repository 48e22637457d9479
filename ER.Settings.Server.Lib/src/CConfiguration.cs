using System;
using System.Collections.Generic;
using ER.Shared.AD;

namespace ER.Settings.Server.Lib
{
    /// <summary>
    /// The settings server's configuration: who may manage the rules.
    /// </summary>
    [Serializable]
    public class CConfiguration
    {
        public CAllowedUsersContainer AllowedUsers { get; set; } = new CAllowedUsersContainer();
    }

    /// <summary>
    /// The users and groups allowed to manage the rules; none means everybody may.
    /// </summary>
    [Serializable]
    public class CAllowedUsersContainer : List<ISecurityDesc>
    {
        public bool IsEmpty()
        {
            return Count == 0;
        }
    }

    public interface ISecurityDesc
    {
        CRuleAccessRightsContainer AdvancedRights { get; }
    }

    /// <summary>
    /// A directory user allowed to manage rules.
    /// </summary>
    [Serializable]
    public class CSecurityDescUser : ISecurityDesc
    {
        public ADDistinguishedName DistinguishedName { get; set; }

        public CRuleAccessRightsContainer AdvancedRights { get; set; } = new CRuleAccessRightsContainer();

        public override string ToString()
        {
            return DistinguishedName.Value();
        }
    }

    /// <summary>
    /// A directory group whose members may manage rules.
    /// </summary>
    [Serializable]
    public class CSecurityDescGroup : ISecurityDesc
    {
        public ADDistinguishedName DistinguishedName { get; set; }

        public CRuleAccessRightsContainer AdvancedRights { get; set; } = new CRuleAccessRightsContainer();

        public override string ToString()
        {
            return DistinguishedName.Value();
        }
    }

    /// <summary>
    /// A user outside the directory, with its own name and password.
    /// </summary>
    [Serializable]
    public class CSecurityDescExternalUser : ISecurityDesc
    {
        public string UserName { get; set; }

        public string UserPassword { get; set; }

        public CRuleAccessRightsContainer AdvancedRights { get; set; } = new CRuleAccessRightsContainer();

        public override string ToString()
        {
            return UserName;
        }
    }

    /// <summary>
    /// A user's rights on single rules, by rule ID.
    /// </summary>
    [Serializable]
    public class CRuleAccessRightsContainer
    {
        private Dictionary<string, CRuleAccessRights> m_data = new Dictionary<string, CRuleAccessRights>();

        public void Add(string strRuleId, CRuleAccessRights rights)
        {
            m_data.Add(strRuleId, rights);
        }
    }

    [Serializable]
    public class CRuleAccessRights
    {
        public bool CanDelete { get; set; }

        public bool CanEdit { get; set; }

        public bool Visible { get; set; }
    }
}
