/*
 * Wraps the shared licensed-users container built for a given seat count. When adding a user is
 * refused and a log file was passed, it logs a message naming that user as unlicensed.
 */
using ER.Shared.Common;

namespace ExchangeRulesSupport
{
	public partial class CLicencedUsersContainer2
	{
		/// <summary>
		/// nSeatsCount is the number of users the licence covers.
		/// </summary>
		public CLicencedUsersContainer2(uint nSeatsCount)
		{
			m_pContainer = new ER.Shared.Settings.CLicencedUsersContainer(nSeatsCount);
		}

		public virtual bool AddUser(string strUserID, string strUserDisplayName, IAgentLogFile logFile)
		{
			bool bAdded = m_pContainer.AddUser(strUserID, strUserDisplayName);
			// A null log file only skips the message; the container's answer is returned either
			// way.
			if (!bAdded && logFile != null) {
				logFile.LogInfoMessage(string.Format("User '{0}' is not licensed: all licensed seats are taken.", strUserDisplayName));
			}
			return bAdded;
		}
	}
}
