using ER.Shared.Settings.Actions;

namespace ER.Shared.Settings
{
    /// <summary>
    /// Common contract for rule actions. Each action also hosts a dirty indicator that its setters
    /// update.
    /// </summary>
    public interface IRuleActionDesc : ER.Shared.Common.IDirtyIndicatorHost
    {
        string DisplayName { get; }
        string ID { get; }
        CDescription Description { get; }

        /// <summary>
        /// Called after cloning so that the copy receives a distinct ID.
        /// </summary>
        void SetNewIDAfterClone(string newID);
    }
}
