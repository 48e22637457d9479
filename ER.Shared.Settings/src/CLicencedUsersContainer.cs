using System;
using System.Collections.Generic;

namespace ER.Shared.Settings
{
    /// <summary>
    /// The users who took the licence's seats: a user seen before keeps his seat, a new one gets
    /// a seat while seats are free and is refused after that.
    /// </summary>
    public class CLicencedUsersContainer : IDisposable
    {
        private readonly Dictionary<string, string> m_users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly uint m_nSeatsCount;

        public CLicencedUsersContainer(uint nSeatsCount)
        {
            m_nSeatsCount = nSeatsCount;
        }

        public bool AddUser(string strUserID, string strUserDisplayName)
        {
            lock (m_users)
            {
                if (m_users.ContainsKey(strUserID))
                    return true;
                if (m_users.Count >= m_nSeatsCount)
                    return false;
                m_users.Add(strUserID, strUserDisplayName);
                return true;
            }
        }

        /// <summary>
        /// Gives every seat back.
        /// </summary>
        public void Release()
        {
            lock (m_users)
            {
                m_users.Clear();
            }
        }

        public void Dispose()
        {
            Release();
        }
    }
}
