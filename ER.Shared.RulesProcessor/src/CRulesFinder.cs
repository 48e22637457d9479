using System;
using System.Collections.Generic;
using System.Linq;
using C2Common;
using ER.Shared.Common;
using ER.Shared.RulesProcessor.Preprocessor;
using ER.Shared.RulesProcessor.Trace;
using ER.Shared.Settings;
using ER.Shared.RulesProcessor.Conditions;
using ER.Shared.RulesProcessor.Services;

namespace ER.Shared.RulesProcessor
{
    /// <summary>
    /// A class allowing the rules finding mechanism to be run.
    /// </summary>
    public class CRulesFinder
    {
        #region Members
        /// <summary>Context.</summary>
        protected IRulesProcessorContext m_context;
        /// <summary>Executor.</summary>
        protected IExecutorCondition m_executorConditions;
        /// <summary>Actions to be executed after processing the rule.</summary>
        protected CPreprocessorActionsContainer m_preprocessorActions;
        /// <summary>Counter of processed actions.</summary>
        protected int m_iNumOfProcessedActions;
        #endregion
        #region Construction
        /// <summary>
        /// The actions container may be null. The finder methods then skip clearing it.
        /// </summary>
        public CRulesFinder(IRulesProcessorContext context, IExecutorCondition executorCondition, CPreprocessorActionsContainer actionsContainerPreprocessor)
        {
            m_context = context;
            m_preprocessorActions = actionsContainerPreprocessor;
            m_executorConditions = executorCondition;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Number of processed actions.
        /// </summary>
        public int NumOfProcessedActions
        {
            get
            {
                return m_iNumOfProcessedActions;
            }
        }
        #endregion
        #region Operations
        /// <summary>
        /// Gets rules meeting the given message.
        /// </summary>
        /// <param name="rules">Rules.</param>
        /// <param name="message">Message.</param>
        /// <returns>Rules that meet the messge.</returns>
        public IList<CRulesSet> FindRulesWithSplittingMessage(CRuleDescContainer rules, IMessage message)
        {
            // Actions and the counter are reset on every call, so the results of a previous
            // message never carry over.
            if (m_preprocessorActions != null)
                m_preprocessorActions.Clear();
            m_iNumOfProcessedActions = 0;


            m_context.AgentLogFile.LogInfoMessage("FindRulesWithSplittingMessage");

            // Copy list of recipients.
            List<IEmailPerson> listPossibleRecipients = new List<IEmailPerson>();
            // A copy is needed because message.Recipients is rewritten below for each recipient in
            // turn.
            message.Recipients.ForEach((x) => listPossibleRecipients.Add(x));

            // Finding rules for each recipient
            CRulesSetsCollection listRulesSetsCollection = new CRulesSetsCollection();

            foreach (IEmailPerson person in listPossibleRecipients)
            {
                // Modify message recepients.
                message.Recipients.Clear();
                message.Recipients.Add(person);

                // Find the rules for the current recipient.
                CRulesVector listRules = new CRulesVector(FindRulesWithoutSplittingIntern(rules, message));

                // Check whether we have allready found rules set.
                CRulesSet rulesSetFound = listRulesSetsCollection.FindRulesSet(listRules);

                if (rulesSetFound != null)
                {
                    // Add the recipient to allready defined set.
                    rulesSetFound.Recipients.Add(person);
                }
                else
                {
                    // Create new rules set.
                    CRulesSet rulesSetNew = new CRulesSet(listRules);
                    rulesSetNew.Recipients.Add(person);
                    listRulesSetsCollection.Add(rulesSetNew);
                }
            }

            // Proceed actions.
            ProcessPreprocessorActions(message);

            return listRulesSetsCollection;
        }

        /// <summary>
        /// Gets rules meeting the given message.
        /// </summary>
        /// <param name="rules">Rules.</param>
        /// <param name="message">Message.</param>
        /// <returns>Rules that meet the messge.</returns>
        public IList<CRuleDesc> FindRulesWithoutSplittingMessage(CRuleDescContainer rules, IMessage message)
        {
            if (m_preprocessorActions != null)
                m_preprocessorActions.Clear();
            m_iNumOfProcessedActions = 0;

            IList<CRuleDesc> listRulesMetCondition = FindRulesWithoutSplittingIntern(rules, message);

            // Proceed actions.
            ProcessPreprocessorActions(message);

            return listRulesMetCondition;
        }

        /// <summary>
        /// Processes the collected preprocessor actions. Does nothing by default.
        /// </summary>
        /// <param name="message">Message to be processed.</param>
        protected virtual void ProcessPreprocessorActions(IMessage message)
        {
        }

        /// <summary>
        /// Called before in the case rule has been before it's been added to the collection of selected rules.
        /// </summary>
        /// <param name="rule">Rule associated with message.</param>
        /// <returns>Whether the rule should be picked as selected for processing.</returns>
        protected virtual bool BeforeRuleSelectedForProcessing(CRuleDesc rule)
        {
            return true;
        }
        #endregion Operations
        #region Services
        #region FindRulesInternal

        /// <summary>
        /// Gets rules meeting the given message.
        /// </summary>
        /// <param name="rules">Rules.</param>
        /// <param name="message">Message.</param>
        /// <returns>Rules that meet the messge.</returns>
        private IList<CRuleDesc> FindRulesWithoutSplittingIntern(CRuleDescContainer rules, IMessage message)
        {
            m_context.AgentLogFile.LogInfoMessage("FindRulesWithoutSplittingIntern");
            // DateTime.MinValue is treated as "no time known", and the current local time is used
            // for schedule checks instead.
            DateTime timeToCheck = (message.MessageTime == DateTime.MinValue) ? DateTime.Now : message.MessageTime;

            List<CRuleDesc> rulesMetCondition = new List<CRuleDesc>();

            foreach (CRuleDesc ruleDesc in rules)
            {
                m_context.AgentLogFile.LogInfoMessage("");
                m_context.AgentLogFile.LogInfoMessage(string.Format("====== Checking rule '{0}' ======", ruleDesc.Name));

                // Every rule gets a trace entry, including inactive ones and rules skipped by
                // schedule; those keep SelectedForProcessing false.
                CTraceItemRule traceRuleCurr = message.ProcessingTrace.AddRule(ruleDesc.Name, ruleDesc.ID);
                traceRuleCurr.SelectedForProcessing = false;
                if (!ruleDesc.Active)
                {
                    m_context.AgentLogFile.LogInfoMessage("Rule is not active. Skipping it.");
                    // Inactive rules and rules out of schedule are skipped before the
                    // StopProcessingAfterMe options are checked, so they can never stop
                    // processing.
                    continue;
                }

                // Schedule.
                if (ruleDesc.Schedule.Active)
                {
                    m_context.AgentLogFile.LogInfoMessage("Rule schedule is active.");

                    CServiceScheduler service = m_context.Services.GetService<CServiceScheduler>();
                    service.Proceed(ruleDesc.Schedule.Desc, timeToCheck);

                    if (!service.Result)
                    {
                        m_context.AgentLogFile.LogInfoMessage("Rule is not in date range.");
                        continue;
                    }

                    m_context.AgentLogFile.LogInfoMessage("Rule is in date range.");
                }

                // Conditions and Exceptions.
                m_context.AgentLogFile.LogInfoMessage("");
                m_context.AgentLogFile.LogInfoMessage("-- Checking conditions --");
                // With no conditions the rule matches (default true). With no exceptions nothing
                // is excepted (default false).
                bool bConditionsMet = CheckConditionsCollection(ruleDesc.Conditions, message, true, traceRuleCurr.TreeConditions);
                m_context.AgentLogFile.LogInfoMessage("");
                m_context.AgentLogFile.LogInfoMessage("-- Checking exceptions --");
                bool bExceptionsMet = CheckConditionsCollection(ruleDesc.Exceptions, message, false, traceRuleCurr.TreeExceptions);

                bool bApply = bConditionsMet && !bExceptionsMet;
                m_context.AgentLogFile.LogInfoMessage(string.Format("Conditions met: {0}, Exceptions met: {1}", bConditionsMet, bExceptionsMet));
                traceRuleCurr.TreeConditions.Succeeded = bConditionsMet;
                traceRuleCurr.TreeExceptions.Succeeded = bExceptionsMet;

                // A derived class can veto a rule after evaluation. A vetoed rule then follows the
                // ProcessingOptionsIfSkipped path.
                if (!BeforeRuleSelectedForProcessing(ruleDesc))
                {
                    bApply = false;
                }

                if (bApply)
                {
                    traceRuleCurr.SelectedForProcessing = true;
                    rulesMetCondition.Add(ruleDesc);

                    if (ruleDesc.ProcessingOptionsIfApplied.StopProcessingAfterMe)
                    {
                        // The rule that stops processing is still included in the returned list.
                        return rulesMetCondition;
                    }
                }
                else
                {
                    if (ruleDesc.ProcessingOptionsIfSkipped.StopProcessingAfterMe)
                    {
                        return rulesMetCondition;
                    }
                }
            }
            return rulesMetCondition;
        }

        /// <summary>
        /// Checks whether the given conditions are met.
        /// </summary>
        /// <param name="conditions">Conditions.</param>
        /// <param name="message">Message.</param>
        /// <param name="bDefaultValue">Value to be returned, if there are no conditions.</param>
        /// <returns>Whether the given conditions are met.</returns>
        protected bool CheckConditionsCollection(CRuleConditionsContainer conditions, IMessage message, bool bDefaultValue, CTraceConditions trace)
        {
            // If no conditions defined, return the default value.
            if (conditions.Count<1)
                return bDefaultValue;

            bool bAndMode = conditions.AndMode;
            trace.AndMode = conditions.AndMode;

            m_context.AgentLogFile.LogInfoMessage(string.Format("AND mode: {0}", bAndMode));

            foreach (IRuleConditionDesc conditionCurrent in conditions)
            {
                bool bCondExceptMet = m_executorConditions.Proceed(conditionCurrent, message, trace);

                if (bAndMode)
                {
                    if (!bCondExceptMet)
                    {
                        m_context.AgentLogFile.LogInfoMessage(string.Format(
                            "Braking AND chain on failed condition '{0}'",
                            conditionCurrent.DisplayName));
                        return false;
                    }
                }
                else
                {
                    if (bCondExceptMet)
                    {
                        m_context.AgentLogFile.LogInfoMessage(string.Format(
                            "Braking OR chain on succeeded condition '{0}'",
                            conditionCurrent.DisplayName));
                        return true;
                    }
                }
            }
            // Reached only when no short-circuit happened: in AND mode every condition passed
            // (true), in OR mode none passed (false).
            return bAndMode;
        }
        #endregion
        #endregion Services
    }
}
