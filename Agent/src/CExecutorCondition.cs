/*
 * Decides whether one rule condition holds for a message and records the outcome in a trace tree.
 * Proceed dispatches on the condition's type. It creates a trace item, adds it under the given
 * trace and sets its Succeeded flag once the result is known. Groups call Proceed again for each
 * member, collecting their traces in a separate container that is then hung under the group's own
 * node. Keyword tests pull plain text out of HTML or RTF bodies only when some keyword searches
 * the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C2Common.Containers;
using ER.Shared.AD;
using ER.Shared.Common;
using ER.Shared.RulesProcessor;
using ER.Shared.RulesProcessor.Conditions;
using ER.Shared.RulesProcessor.Html;
using ER.Shared.RulesProcessor.RTF;
using ER.Shared.RulesProcessor.Trace;
using ER.Shared.RulesProcessor.Utils;
using ER.Shared.Settings;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Phrases;

namespace Agent
{
    /// <summary>
    /// Judges one condition of a rule against a message: "sender is", "recipient is" (any of the
    /// message's recipients), keywords in the subject or body, and groups of these.
    /// </summary>
    public class CExecutorCondition : IExecutorCondition
    {
        private readonly IRulesProcessorContext m_context;

        public CExecutorCondition(IRulesProcessorContext context)
        {
            m_context = context;
        }

        public bool Proceed(IRuleConditionDesc condition, IMessage message, CTraceConditions trace)
        {
            // The item is created first and marked at the end, so the node already added to the
            // tree shows the final result.
            CTraceItemCondition traceItem = new CTraceItemCondition(condition.Description.ToString().Trim());
            bool bResult = false;

            if (condition is CRuleConditionSenderIs)
            {
                // The sender's address carries the distinguished name looked up when the message
                // was wrapped.
                bResult = new CEvaluatorUserIs(m_context).Proceed(((CRuleConditionSenderIs)condition).Filters, message.Sender.Address, trace.AddCondition(traceItem));
            }
            else if (condition is CRuleConditionRecipientIs)
            {
                CTreeNode<CTraceItemCondition> node = trace.AddCondition(traceItem);
                List<IEmailPerson> recipients = new List<IEmailPerson>();
                message.Recipients.ForEach(recipients.Add);
                CEvaluatorUserIs evaluator = new CEvaluatorUserIs(m_context);
                // Any stops at the first matching recipient, so later recipients are neither
                // tested nor traced under the node.
                bResult = recipients.Any(recipient => evaluator.Proceed(((CRuleConditionRecipientIs)condition).Filters, recipient.Address, node));
            }
            else if (condition is CRuleConditionFindKeywords)
            {
                trace.AddCondition(traceItem);
                bResult = FindKeywords(((CRuleConditionFindKeywords)condition).Conditions, message);
            }
            else if (condition is CRuleConditionsGroup)
            {
                // A group holds conditions judged in its own AND/OR mode; their traces go below its own.
                CRuleConditionsGroup group = (CRuleConditionsGroup)condition;
                // Members are traced into their own container, which keeps them out of the
                // parent's list.
                CTraceConditions members = new CTraceConditions { AndMode = group.AndMode };
                // All and Any short-circuit. In an AND group whose first member is false, the
                // later members are never evaluated or traced.
                bResult = group.AndMode ? group.All(member => Proceed(member, message, members)) : group.Any(member => Proceed(member, message, members));
                // The group's node is added after its members have run; their traces are then
                // moved beneath it.
                CTreeNode<CTraceItemCondition> node = trace.AddCondition(traceItem);
                members.ToList().ForEach(node.Children.Add);
            }
            else
            {
                // An unsupported condition is still traced, and it counts as false.
                trace.AddCondition(traceItem);
                m_context.AgentLogFile.LogInfoMessage(string.Format("Condition '{0}' is not supported.", condition.DisplayName));
            }

            traceItem.Succeeded = bResult;
            return bResult;
        }

        /// <summary>
        /// True when any keyword is found, ignoring case, where it is looked for.
        /// </summary>
        private bool FindKeywords(CKeywordDescContainer keywords, IMessage message)
        {
            string strSubject = message.Subject ?? string.Empty;
            // The body is read and converted only when some keyword looks in it.
            string strBody = keywords.HasBodyKeywords() ? BodyText(message) : string.Empty;

            foreach (CKeywordDesc keyword in keywords)
            {
                string strKeyword = keyword.Trim ? keyword.Keyword.Trim() : keyword.Keyword;
                // An empty keyword is skipped, since IndexOf finds an empty string at 0 and it
                // would match any text.
                if (strKeyword.Length == 0)
                    continue;

                // SearchLocation is a set of flags: a keyword with both bits is tried on the
                // subject, then on the body.
                if (((keyword.SearchLocation & EnumTextSearchLocation.locationSubject) != 0 && Contains(strSubject, strKeyword))
                    || ((keyword.SearchLocation & EnumTextSearchLocation.locationBody) != 0 && Contains(strBody, strKeyword)))
                {
                    m_context.AgentLogFile.LogInfoMessage(string.Format("Keyword '{0}' found.", strKeyword));
                    return true;
                }
            }
            return false;
        }

        private static bool Contains(string strText, string strKeyword)
        {
            // Case is ignored under the current thread's culture.
            return strText.IndexOf(strKeyword, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private static string BodyText(IMessage message)
        {
            // HTML and RTF bodies are turned into plain text, so markup and control words do not
            // match keywords.
            string strBody = CMessageBody.MessageBodyRead(message);
            switch (message.Body.Format)
            {
                case EnumMailFormat.HTML:
                    CHtmlProcessor html = new CHtmlProcessor();
                    html.PutHtml(strBody);
                    return html.GetText();
                case EnumMailFormat.RTF:
                    // The RTF processor is disposed once its text has been taken.
                    using (CRtfProcessor rtf = new CRtfProcessor())
                    {
                        rtf.PutRTF(strBody);
                        return rtf.GetText();
                    }
                default:
                    return strBody;
            }
        }
    }
}
