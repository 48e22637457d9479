using ER.Shared.Common;

namespace ER.Shared.Settings
{
    /// <summary>
    /// Describes a rule action for the editor, with dirty tracking inherited from
    /// IDirtyIndicatorHost.
    /// </summary>
    public interface IRuleActionDesc : IDirtyIndicatorHost
    {
        /// <summary>
        /// The display name of the action
        /// </summary>
        string DisplayName
        {
            get;
        }

        /// <summary>
        /// The identifier of the action
        /// </summary>
        string ID
        {
            get;
        }

        /// <summary>
        /// The description of the action
        /// </summary>
        CDescription Description
        {
            get;
        }

        /// <summary>
        /// assign a new identifier after the action has been cloned
        /// </summary>
        /// <param name="newID">the new identifier</param>
        void SetNewIDAfterClone(string newID);
    }
}
