/*
 * Contract for a rule: its name, description and active flag, filter collections for conditions
 * and exceptions, actions, processing options, schedule and a content hash. The ID is read-only.
 */
using ER.Shared.Settings.Filters;
using ER.Shared.Settings.Scheduler;

namespace ER.Shared.Settings
{
    public interface IRule
    {
        bool Active { get; set; }
        string Name { get; set; }
        string ID { get; }
        string Description { get; set; }
        FilterCollection Conditions { get; set; }
        FilterCollection Exceptions { get; set; }
        CRuleActionsContainer Actions { get; set; }
        RuleProcessingOptions ProcessingOptions { get; set; }
        CScheduleDesc Schedule { get; set; }
        string ContentHash { get; set; }
    }
}
