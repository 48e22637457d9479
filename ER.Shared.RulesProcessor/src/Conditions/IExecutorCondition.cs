using ER.Shared.RulesProcessor.Trace;
using ER.Shared.Settings;

namespace ER.Shared.RulesProcessor.Conditions
{
	/// <summary>
	/// A condition check; returns true when the condition holds for the message.
	/// </summary>
	public interface IExecutorCondition
	{

        /// <summary>
        /// verifies whether a condition is fulfilled or not
        /// </summary>
        /// <param name="trace">trace specific for a condition</param>
        bool Proceed
            (
			IRuleConditionDesc condition, 
			IMessage message,
            CTraceConditions trace
           );
	}
}
