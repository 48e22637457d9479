using System;
using System.Collections.Generic;

namespace ER.Shared.RulesProcessor
{
    /// <summary>
    /// Set of rules collection.
    /// </summary>
    public class CRulesSetsCollection : List<CRulesSet>
    {
        public CRulesSetsCollection()
        {
        }

        /// <summary>
        /// Finds the RulesSet containg the given set of rules.
        /// </summary>
        /// <param name="vecRules">Set of rules to be found.</param>
        /// <returns>RulesSet containing the given set of rules</returns>
        public CRulesSet FindRulesSet(CRulesVector vecRules)
        {
            foreach (CRulesSet rulesSet in this)
            {
                // Uses CRulesVector.Equals, which ignores order, so sets matching in any order are
                // merged.
                if (rulesSet.Rules.Equals(vecRules))
                {
                    return rulesSet;
                }
            }
            return null;
        }
    }
}
