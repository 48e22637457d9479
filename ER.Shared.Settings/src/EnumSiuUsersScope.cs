using System;

namespace ER.Shared.Settings
{
    /// <summary>
    /// The index number for SiuUsers
    /// </summary>
    [Serializable]
    public enum EnumSiuUsersScope
    {
        /// <summary>
        /// These values are numbered explicitly. Keep them fixed, since the enum is marked
        /// serializable.
        /// </summary>
        UpdateForAll = 0,
        UpdateForScopeUsers = 1,
        UpdateExceptUsers = 2
    }
}
