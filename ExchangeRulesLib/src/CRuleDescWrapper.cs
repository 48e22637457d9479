/*
 * Extends the rule description with flat views that map accepted or excluded senders and
 * recipients, forcing or suppressing phrases and a disclaimer action onto the rule's Conditions,
 * Exceptions and Actions containers. Most getters create and append the matching condition or
 * action when none exists, so merely reading a property can change the rule. The phrase properties
 * collect keyword conditions found at the top level or one group deep. Setting them strips every
 * such condition and wraps the new list in a single new group. Clone makes a deep copy by binary
 * serialization, then gives the copy a fresh rule ID and fresh action IDs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ER.Shared.Settings.Scheduler;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Conditions.UserFilters;


namespace ExchangeRulesLib
{
    [Serializable]
    public class CRuleDescWrapper : CRuleDesc
    {
        private IScheduleDesc m_activeSchedule = null;

        public CRuleDescWrapper()
        {
        }// c-tor

        public CRuleDescWrapper(string strName, bool bActive)
            :
            base(strName, bActive)
        {
        }  // c-tor

        public override object Clone()
        {
            CRuleDescWrapper rule = new CRuleDescWrapper();

            // do a deep clone using serialization
            System.Runtime.Serialization.IFormatter     formatter    = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Stream    stream       = new System.IO.MemoryStream();
            try
            {
                // The whole object graph reachable from this rule, including base-class state, is
                // serialized. Any non-serializable member makes this throw, and the exception
                // propagates after the stream is disposed.
                formatter.Serialize(stream, this);
                // Rewinds to the start so Deserialize reads what was just written instead of
                // hitting end of stream.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                
                // The deserialized object replaces the empty instance created above; that instance
                // is only a placeholder.
                rule = (CRuleDescWrapper)formatter.Deserialize(stream);
            }
            finally
            {
                if (null != stream) stream.Dispose();
            }

            // The copy receives the original's indicator object instead of whatever
            // deserialization left in that property.
            rule.DirtyIndicator = this.DirtyIndicator; // not the best solution from performance point of view, but we need it here now...

            // A new GUID keeps the clone distinct from its source wherever rules are keyed by ID.
            rule.ID = Guid.NewGuid().ToString();

            // assign a new unique ID to all actions
            IEnumerator<IRuleActionDesc> enumerator = rule.Actions.GetEnumerator();
            // Only actions are given new IDs here; conditions and exceptions are left as
            // deserialized.
            while(enumerator.MoveNext())
            {
                IRuleActionDesc ruleActionDesc = enumerator.Current;
                ruleActionDesc.SetNewIDAfterClone(Guid.NewGuid().ToString());
            }

            return rule;
        }// Clone()

        #region IRule Members

        /// <summary>
        /// If the rule has no sender condition, reading this getter appends an empty one to
        /// Conditions. From then on the rule carries that condition even if no filter is ever
        /// added.
        /// </summary>
        public  CUserFiltersCollection AcceptedSenders 
        {
            get 
            {
                CRuleConditionSenderIs  senderIsCondition = GetConditionSenderIs();
                if(null == senderIsCondition)
                {
                    senderIsCondition = new CRuleConditionSenderIs();
                    this.Conditions.Add(senderIsCondition);
                }//end if

                return senderIsCondition.Filters;
            }

            set
            {
                // Goes through the getter, so the condition is created if needed. The existing
                // collection is then refilled in place, so it keeps the same instance.
                CUserFiltersCollection  filters = AcceptedSenders;
                if(null == filters)
                {
                    // The getter returns the condition's Filters, so this branch is reached only
                    // if that property yields null. The assert has effect only in debug builds.
                    System.Diagnostics.Debug.Assert(false); // it shouldn't be null ever
                }
                else
                {
                    filters.Clear();
                    foreach(IUserFilter userFilter in value)
                    {
                        filters.Add(userFilter);
                    } // end foreach
                }//end else
            }
        }// AcceptedSenders


        public  CUserFiltersCollection ExcludedSenders 
        {
            get 
            {
                // Mirrors AcceptedSenders, but searches and extends Exceptions and builds the
                // condition with a true argument.
                CRuleConditionSenderIs  exceptionSenderIsCondition = GetExceptionSenderIs();
                if(null == exceptionSenderIsCondition)
                {
                    exceptionSenderIsCondition = new CRuleConditionSenderIs(true);
                    this.Exceptions.Add(exceptionSenderIsCondition);
                }//end if

                return exceptionSenderIsCondition.Filters;
            }//end get

            set
            {
                CUserFiltersCollection  filters = ExcludedSenders;

                System.Diagnostics.Debug.Assert(null != filters);

                filters.Clear();
                foreach(IUserFilter userFilter in value)
                {
                    filters.Add(userFilter);
                } // end foreach
            }//end set
        }// ExcludedSenders


        public CUserFiltersCollection AcceptedRecipients
        {
            get
            {
                // Same lazy create-and-append pattern as AcceptedSenders, for the first recipient
                // condition in Conditions.
                CRuleConditionRecipientIs   recipientIsCondition = GetConditionRecipientIs();
                if(null == recipientIsCondition)
                {
                    recipientIsCondition = new CRuleConditionRecipientIs();
                    this.Conditions.Add(recipientIsCondition);
                }//end if

                return recipientIsCondition.Filters;
            }//end get

            set
            {
                CUserFiltersCollection  filters = AcceptedRecipients;

                System.Diagnostics.Debug.Assert(null != filters);

                filters.Clear();
                foreach(IUserFilter userFilter in value)
                {
                    filters.Add(userFilter);
                } // end foreach
            }//end set
        }

        public CUserFiltersCollection ExcludedRecipients
        {
            get
            {
                // Recipient counterpart of ExcludedSenders: it looks in Exceptions and constructs
                // the condition with true.
                CRuleConditionRecipientIs   exceptionRecipientIsCondition = GetExceptionRecipientIs();
                if(null == exceptionRecipientIsCondition)
                {
                    exceptionRecipientIsCondition = new CRuleConditionRecipientIs(true);
                    this.Exceptions.Add(exceptionRecipientIsCondition);
                }//end if
                return exceptionRecipientIsCondition.Filters;
            }//end get

            set
            {
                CUserFiltersCollection  filters = ExcludedRecipients;

                System.Diagnostics.Debug.Assert(null != filters);

                filters.Clear();
                foreach(IUserFilter userFilter in value)
                {
                    filters.Add(userFilter);
                } // end foreach
            }//end set

        }


        public  List<CRuleConditionFindKeywords> ForcingPhrase
        {
            get
            {
                // A new list is built on every call, so adding to or removing from it does not
                // change the rule. Its elements are the rule's own condition objects, so editing
                // one of them does.
                return GetPhrases(this.Conditions);
            }//end get

            set
            {
                // Replaces every keyword condition in Conditions with the given list. An empty
                // list removes them all and adds nothing.
                this.SetConditions(this.Conditions, value);
            }//end set
        }

        public  List<CRuleConditionFindKeywords> SuppressingPhrase
        {
            get
            {
                return GetPhrases(this.Exceptions);
            }//end get

            set
            {
                this.SetConditions(this.Exceptions, value);
            }//end set
            
        }
        public CRuleActionInsertDisclaimer Templates
        {
            get
            {
                // Returns the first disclaimer action, appending a new empty one to Actions if
                // there is none.
                CRuleActionInsertDisclaimer actionDisclaimer = GetActionInsertDisclaimer();
                if(null == actionDisclaimer)
                {
                    actionDisclaimer = new CRuleActionInsertDisclaimer();
                    this.Actions.Add(actionDisclaimer);
                }//end if

                return actionDisclaimer;
            }//end get

            set
            {
                CRuleActionInsertDisclaimer actionDisclaimer = GetActionInsertDisclaimer();
                // The new action is appended first, so an existing disclaimer can be swapped into
                // the last slot and dropped. For example, [A, D, B] becomes [A, D, B, V], then [A,
                // V, B, D] after the swap, then [A, V, B]. With no existing disclaimer, V stays at
                // the end.
                this.Actions.Add(value);
                if(null != actionDisclaimer)
                {
                    // the new action takes the old one's place in the list
                    this.Actions.Swap(actionDisclaimer, value);
                    this.Actions.RemoveAt(this.Actions.Count - 1);
                }//end if
            }

        }


        /// <summary>
        /// Matching uses the exact type, so subclasses of the keyword condition are skipped. Only
        /// one level of grouping is searched, so groups nested inside groups are not looked into.
        /// </summary>
        private List<CRuleConditionFindKeywords> GetPhrases(CRuleConditionsContainer conditions)
        {
            List<CRuleConditionFindKeywords> phrases = new List<CRuleConditionFindKeywords>();

            foreach(IRuleConditionDesc condition in conditions)
            {
                if(condition.GetType() == typeof(CRuleConditionFindKeywords))
                {
                    phrases.Add(condition as CRuleConditionFindKeywords);
                    continue;
                }
                if(condition.GetType() == typeof(CRuleConditionsGroup))
                {
                    CRuleConditionsGroup    conditionsGroup = condition as CRuleConditionsGroup;
                    foreach(IRuleConditionDesc subCondition in conditionsGroup)
                    {
                        if(subCondition.GetType() == typeof(CRuleConditionFindKeywords))
                        {
                            phrases.Add(subCondition as CRuleConditionFindKeywords);
                        }
                    }//end foreach
                }//end if
                
            }//end foreach

            return phrases;
        }

        /// <summary>
        /// Walks both the container and each group from the end, so RemoveAt never shifts an index
        /// that has not been visited yet. Non-keyword conditions, including those inside groups,
        /// are kept.
        /// </summary>
        private void SetConditions(CRuleConditionsContainer conditions, List<CRuleConditionFindKeywords> findKeywordsList)
        {
            // remove referenced keywords from the main container
            for(int i = conditions.Count-1; i >= 0; i--)
            {
                if(conditions[i].GetType() == typeof(CRuleConditionFindKeywords))
                {
                    conditions.RemoveAt(i);
                    continue;
                }//end if
                if(conditions[i].GetType() == typeof(CRuleConditionsGroup))
                {
                    CRuleConditionsGroup    conditionsGroup = conditions[i] as CRuleConditionsGroup;
                    for(int j = conditionsGroup.Count-1; j >=0; j--)
                    {
                        if(conditionsGroup[j].GetType() == typeof(CRuleConditionFindKeywords))
                        {
                            conditionsGroup.RemoveAt(j);
                        }
                    }//end for
                    // remove empty group also
                    if(conditionsGroup.Count == 0)
                    {
                        // Any group left empty is removed, including a group that was already
                        // empty before this call.
                        conditions.RemoveAt(i);
                    }//end if
                }//end if
            }//end for

            //
            // add the keywords
            //
            if(findKeywordsList.Count > 0)
            {
                // All new keyword conditions go into one new group appended at the end of the
                // container. A null list throws on the Count check above.
                CRuleConditionsGroup    conditionsGroup = new CRuleConditionsGroup();

                foreach(CRuleConditionFindKeywords findKeywords in findKeywordsList)
                {
                    conditionsGroup.Add(findKeywords);
                }

                conditions.Add(conditionsGroup);
            }//end if
            
        }



        /// <summary>
        /// Returns the first exact-type match. If a second sender condition exists, the properties
        /// above never read or change it.
        /// </summary>
        private CRuleConditionSenderIs GetConditionSenderIs()
        {
            // try to locate the needed condition
            foreach(IRuleConditionDesc condition in Conditions)
            {
                if(condition.GetType() == typeof(CRuleConditionSenderIs))
                {
                    return condition as CRuleConditionSenderIs;
                }//end if
            }//end foreach

            return null;
        }//GetConditionSenderIs

        private CRuleConditionSenderIs GetExceptionSenderIs()
        {
            // try to locate the needed condition
            foreach(IRuleConditionDesc exception in Exceptions)
            {
                if(exception.GetType() == typeof(CRuleConditionSenderIs))
                {
                    return exception as CRuleConditionSenderIs;
                }//end if
            }//end foreach

            return null;
        }//GetExceptionSenderIs

        private CRuleConditionRecipientIs GetConditionRecipientIs()
        {
            // try to locate the needed condition
            foreach(IRuleConditionDesc condition in Conditions)
            {
                if(condition.GetType() == typeof(CRuleConditionRecipientIs))
                {
                    return condition as CRuleConditionRecipientIs;
                }//end if
            }//end foreach

            return null;
        }//GetConditionRecipientIs

        private CRuleConditionRecipientIs GetExceptionRecipientIs()
        {
            // try to locate the needed condition
            foreach(IRuleConditionDesc exception in Exceptions)
            {
                if(exception.GetType() == typeof(CRuleConditionRecipientIs))
                {
                    return exception as CRuleConditionRecipientIs;
                }//end if
            }//end foreach

            return null;
        }//GetExceptionRecipientIs


        /// <summary>
        /// Returns the first disclaimer action by exact type, or null when there is none, which the
        /// Templates getter and setter check for.
        /// </summary>
        private CRuleActionInsertDisclaimer GetActionInsertDisclaimer()
        {
            // try to locate the needed action
            foreach(IRuleActionDesc action in Actions)
            {
                if(action.GetType() == typeof(CRuleActionInsertDisclaimer))
                {
                    return action as CRuleActionInsertDisclaimer;
                }//end if
            }//end foreach

            return null;
        }// GetActionInsertDisclaimer

        #endregion
    }
}
