using ER.Shared.Common;

namespace ER.Shared.Settings
{
    /// <summary>
    /// Describes a rule condition for the editor. Unlike actions, it has no re-ID step after
    /// cloning.
    /// </summary>
    public interface IRuleConditionDesc : IDirtyIndicatorHost
    {
        /// <summary>
        /// The display name of the condition
        /// </summary>
        string DisplayName
        {
            get;
        }

        /// <summary>
        /// The description of the condition
        /// </summary>
        CDescription Description
        {
            get;
        }

        /// <summary>
        /// The identifier of the condition
        /// </summary>
        string ID
        {
            get;
        }
    }
}
