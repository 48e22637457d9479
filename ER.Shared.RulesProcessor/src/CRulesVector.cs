using System;
using System.Collections.Generic;
using System.Text;
using ER.Shared.Settings;

namespace ER.Shared.RulesProcessor
{
    /// <summary>
    /// A set of rules collection.
    /// </summary>
    [Serializable]
    public class CRulesVector : List<CRuleDesc>
    {
        /// <summary>
        /// Ordered list of rules, matched in the order the finder selected them.
        /// </summary>
        public CRulesVector()
        { }

        public CRulesVector(IEnumerable<CRuleDesc> rules)
        {
            foreach (CRuleDesc desc in rules)
			{
                this.Add(desc);
			}
        }

        /// <summary>
        /// Compares if the given vector if equal to this.
        /// </summary>
        /// <param name="other">Other to be compared.</param>
        /// <returns>Whether the given vector is equal to this.</returns>
        public bool Equals (CRulesVector other)
        {
            // Order-insensitive comparison by reference, via IndexOf with CRuleDesc equality.
            // Duplicates are not counted: [A,A,B] equals [A,B,B].
            if (this.Count != other.Count)
                return false;

            foreach (CRuleDesc rule in this)
            {
                if (other.IndexOf(rule) < 0)
                    return false;
            }
            return true;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (CRuleDesc rule in this)
            {
                builder.Append(rule.Name);
                builder.Append(";");
            }
            return builder.ToString();
        }
    }
}
