/*
 * Serializable log of rule checks. AddRule appends one CTraceItemRule per call, in insertion
 * order. FindRuleTrace looks entries up by rule ID, and ToString renders them all as indented
 * text. Clear empties the log so it can be reused.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Trace
{
    #region CProcessingTrace
    /************************************************/
    [Serializable]
    public class CProcessingTrace
    {
        #region Constructor
        /***********************************************/
        public
        CProcessingTrace() {
        }
        #endregion

        #region Public methods
        /********************************************/
        public
        void
        Clear() {
            m_ruleTraces.Clear();
        }

        /********************************************/
        public
        CTraceItemRule
        AddRule(string strRuleName, string strRuleID) {
            CTraceItemRule rt = new CTraceItemRule(strRuleName, strRuleID);
            // IDs are not checked for duplicates; the new item is returned so the caller can add
            // details to it.
            m_ruleTraces.Add(rt);

            return rt;
        }

        /***********************************************/
        public
        CTraceItemRule
        FindRuleTrace(string strRuleID) {
            foreach(CTraceItemRule rt in m_ruleTraces) {
                // The comparison is ordinal and case-sensitive. The first item added with a
                // matching ID wins, and null is returned when none matches.
                if(rt.RuleID == strRuleID)
                    return rt;
            }
            return null;
        }
        #endregion

        #region Public interface
        /***************************************/
        public
        ICollection<CTraceItemRule>
        RuleTraces { get { return m_ruleTraces; } }     // protected member exported to the public interface
        #endregion

        #region ToString
        /************************************************************/
        public override 
        string
        ToString() {
            StringBuilder sb = new StringBuilder();

            foreach(CTraceItemRule rt in m_ruleTraces) {
                // Each rule adds a leading newline and a header, then its own text at indent level
                // 1; for rule R the header reads "== Checking rule 'R' ==". An empty trace gives
                // an empty string.
                sb.Append("\n");
                sb.Append("== Checking rule '");               
                sb.Append(rt.RuleName);
                sb.Append("' ==\n");

                sb.Append(rt.ToString(1));
            }

            return sb.ToString();
        }
        #endregion

        #region Private attributes
        protected List<CTraceItemRule> m_ruleTraces = new List<CTraceItemRule>();
        #endregion
    }
    #endregion
}
