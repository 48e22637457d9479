using System;
using ER.Shared.Common;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    /// <summary>
    /// Selects the users a condition applies to. Implementations must also expose dirty tracking.
    /// </summary>
    public interface IUserFilter : IDirtyIndicatorHost
    {
        /// <summary>
        /// A method returning the display name String of a UserFilter
        /// </summary>
        string DisplayName
        {
            get;
        }

        /// <summary>
        /// retrive the Condition String of a UserFilter
        /// </summary>
        string CondtionString();

        /// <summary>
        /// Retrive the description of a UserFilter
        /// </summary>
        /// <returns>the description string of a UserFilter</returns>
        CDescription Description
        {
            get;
        }

        /// <summary>
        /// duplicate a UserFilter
        /// </summary>
        /// <returns>a cloning of the UserFilter</returns>
        IUserFilter Clone();

        /// <summary>
        /// A method to determine if the action can only allow one instance 
        /// </summary>
        bool OnlyOneInstanceAllowed
        {
            // True means a rule may hold at most one filter of this kind.
            get;
        }

        /// <summary>
        /// A method to determine of the action editable.
        /// </summary>
        bool Editable
        {
            get;
        }
    }
}
