/*
 * Runs the rules on every message the transport submits. The constructor hooks
 * SubmittedMessageHandler. That handler either calls Process directly or hands it to a thread-pool
 * worker, bracketed by the async context's Resume and Complete. Process wraps the mail item as a
 * CMessage and asks CRulesFinder which rules apply. When splitting is on, it forks off recipient
 * groups. RunActions then inserts each rule's disclaimers and adds an entry to the rule's trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ER.Shared.Common;
using ER.Shared.ExchangeServerProvider.Interfaces;
using ER.Shared.RulesProcessor;
using ER.Shared.RulesProcessor.Actions;
using ER.Shared.RulesProcessor.Trace;
using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ExchangeRulesLib;
using Microsoft.Exchange.Data.Transport;
using Microsoft.Exchange.Data.Transport.Routing;

namespace Agent
{
    /// <summary>
    /// Picks the rules for each submitted message and runs their actions on it. With the
    /// registry's synchronous processing off, the message is processed on a worker thread while
    /// the transport waits on the agent's async context.
    /// </summary>
    public class CAgent : RoutingAgent
    {
        private readonly SmtpServer m_server;
        private readonly CAgentFactory m_factory;

        public CAgent(SmtpServer server, CAgentFactory factory)
        {
            m_server = server;
            m_factory = factory;
            // Each agent the factory creates registers this handler once, so every submitted
            // message reaches it.
            OnSubmittedMessage += SubmittedMessageHandler;
        }

        private void SubmittedMessageHandler(SubmittedMessageEventSource source, QueuedMessageEventArgs e)
        {
            if (m_factory.Registry.SynchronousProcessing)
            {
                Process(source, e.MailItem);
                return;
            }

            // The async context is taken on the transport's thread before the work is queued. It
            // is wrapped through the server's type library.
            IAgentAsyncContextWrapper asyncContext = m_factory.TypeActivator.Activate<IAgentAsyncContextWrapper>(GetAgentAsyncContext());
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    // Resume runs on the worker thread before the mail item is touched.
                    asyncContext.Resume();
                    Process(source, e.MailItem);
                }
                finally
                {
                    // Complete sits in finally so the transport is released even when Resume or
                    // Process throws. Without it, the message would stay waiting.
                    asyncContext.Complete();
                }
            });
        }

        /// <summary>
        /// When the settings split messages, recipients who get other rules than the first group
        /// are forked off to mail items of their own, which the transport submits again.
        /// </summary>
        private void Process(SubmittedMessageEventSource source, MailItem mailItem)
        {
            // Settings are read once per message, so the whole message sees one container even if
            // a reload happens meanwhile.
            CSettingsContainer settings = m_factory.Settings;
            IRulesProcessorContext context = m_factory.Context;
            try
            {
                CMessage message = new CMessage(mailItem, source, m_server, m_factory.TypeActivator, context);
                CRulesFinder finder = new CRulesFinder(context, new CExecutorCondition(context), null);
                IList<CRuleDesc> rules;
                if (settings.AdvancedSettings.SplitMessages)
                {
                    IList<CRulesSet> sets = finder.FindRulesWithSplittingMessage(settings.RulesContainer, message);
                    // The first set stays on this mail item and each further set gets a fork. For
                    // example, sets {a@x} and {b@x, c@x} leave a@x here and fork b@x with c@x.
                    foreach (CRulesSet set in sets.Skip(1))
                    {
                        // Envelope recipients are matched to a set by comparing the address
                        // strings exactly.
                        source.Fork(mailItem.Recipients.Where(r => set.Recipients.Any(p => p.Address.SmtpAddress == r.Address.ToString())).ToList());
                    }
                    // Only this wrapper's recipient list is reset, to the first group, so the
                    // actions see just the recipients left on this item.
                    message.Recipients.Clear();
                    if (sets.Count > 0)
                    {
                        sets[0].Recipients.ForEach(message.Recipients.Add);
                    }
                    // With no sets at all, no rules run and the message goes on unchanged.
                    rules = sets.Count > 0 ? sets[0].Rules : new List<CRuleDesc>();
                }
                else
                {
                    rules = finder.FindRulesWithoutSplittingMessage(settings.RulesContainer, message);
                }

                foreach (CRuleDesc rule in rules)
                {
                    // The finder has already placed a trace item for each chosen rule, and the
                    // actions are recorded beneath it.
                    RunActions(rule, message, message.ProcessingTrace.FindRuleTrace(rule.ID));
                }
                context.AgentLogFile.LogInfoMessage(string.Format("Processing trace of message {0}:{1}", message.MessageID, message.ProcessingTrace));
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, and the message goes on with whatever
                // changes were made before it.
                context.AgentLogFile.LogException(ex, "Failed to process the message.");
            }
        }

        /// <summary>
        /// Inserts the rule's disclaimers with the inserter for the body's format.
        /// </summary>
        private void RunActions(CRuleDesc rule, CMessage message, CTraceItemRule trace)
        {
            foreach (IRuleActionDesc action in rule.Actions)
            {
                // Only disclaimer actions are carried out; any other action is logged and skipped.
                CRuleActionInsertDisclaimer disclaimer = action as CRuleActionInsertDisclaimer;
                if (disclaimer == null)
                {
                    m_factory.Context.AgentLogFile.LogInfoMessage(string.Format("Action '{0}' is not supported.", action.DisplayName));
                    continue;
                }

                CDisclaimerInserter inserter;
                // HTML and RTF get their own inserters; plain text and every other format use the
                // plain-text one.
                switch (message.Body.Format)
                {
                    case EnumMailFormat.HTML:
                        inserter = new CDisclaimerInserterHtml(m_factory.Context, disclaimer, message);
                        break;
                    case EnumMailFormat.RTF:
                        inserter = new CDisclaimerInserterRtf(m_factory.Context, disclaimer, message);
                        break;
                    default:
                        inserter = new CDisclaimerInserterPureText(m_factory.Context, disclaimer, message);
                        break;
                }
                inserter.Proceed();
                // The trace entry is added only after Proceed returns. If Proceed throws, the
                // remaining actions and rules of this message are skipped by Process's catch.
                trace.TreeActions.AddAction(new CTraceItemAction(string.Format("{0} ({1} body)", action.DisplayName, message.Body.Format)));
            }
        }
    }
}
