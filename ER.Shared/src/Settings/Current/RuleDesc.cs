using System;
using System.Runtime.Serialization;
using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ER.Shared.Settings.Filters;
using ER.Shared.Settings.Scheduler;

namespace Settings
{
    /// <summary>
    /// A rule of the current format: the filters choosing the messages, the actions applied to
    /// them and what happens after it. The known types are the actions and schedules its
    /// containers hold.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    [KnownType(typeof(ActionApplyMessageComposition))]
    [KnownType(typeof(ActionForceEmailFormat))]
    [KnownType(typeof(CScheduleSimpleFromToDesc))]
    [KnownType(typeof(CScheduleDailyDesc))]
    [KnownType(typeof(CScheduleWeeklyDesc))]
    [KnownType(typeof(CScheduleMonthlyDesc))]
    [KnownType(typeof(CScheduleYearlyDesc))]
    public class RuleDesc : IRule
    {
        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ID { get; private set; } = Guid.NewGuid().ToString();

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public FilterCollection Conditions { get; set; }

        [DataMember]
        public FilterCollection Exceptions { get; set; }

        [DataMember]
        public CRuleActionsContainer Actions { get; set; } = new CRuleActionsContainer();

        [DataMember]
        public RuleProcessingOptions ProcessingOptions { get; set; } = new RuleProcessingOptions();

        [DataMember]
        public CScheduleDesc Schedule { get; set; }

        [DataMember]
        public string ContentHash { get; set; }
    }
}
