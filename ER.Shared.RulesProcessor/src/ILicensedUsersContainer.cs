namespace ER.Shared.RulesProcessor
{
    /// <summary>
    /// represents a list of users that are licensed to use the particular instance of the product
    /// used in conditions that process actions limited to licensed users
    /// </summary>
    public interface ILicensedUsersContainer
    {
        /// <summary>
        /// adds a user to the list
        /// </summary>
        /// <param name="strUserID">Internet address of the user</param>
        /// <param name="strUserDisplayName">display name of the user</param>
        /// <returns>true if the user was added to the list; otherwise, false</returns>
		///<remarks>logFile could be null</remarks>
        bool AddUser(string strUserID, string strUserDisplayName, Common.IAgentLogFile logFile);

        /// <summary>
        /// adds a user to the list
        /// </summary>
        /// <param name="address">information about the user</param>
        /// <returns>true if the user was added to the list; otherwise, false</returns>
		///<remarks>logFile could be null</remarks>
		bool AddUser(AD.UserAddress address, Common.IAgentLogFile logFile);
    }
}
