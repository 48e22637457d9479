using System;
using System.Collections.Generic;
using ER.Shared.AD;

namespace ER.Shared.RulesProcessor.Conditions
{
    /// <summary>
    /// This class is responsible for correctly comparing ad value with CAD criterion,
    /// It uses for comparsion dynamic typsafe delegate map
    /// </summary>
    /// <remarks>
    /// When you must add additional type just add a static method of type 
    /// InternComparator calculating what do you want. You must also add 
    /// newly created method as delegate to the m_mapComparators in cctor 
    /// (look for examples in the file to do that)
    /// </remarks>
    internal static class ADValuesComparator
    {
        /// <summary>
        /// Only ADValueString has a comparer registered, so any other IADValue type makes Compare
        /// return false.
        /// </summary>
        static ADValuesComparator()
        {
            m_mapComparators = new Dictionary<Type, DelegateComparer>();
            m_mapComparators[typeof(ADValueString)] = new DelegateComparer(InternComparatorString);
        }
        /// <summary>
        /// Dispatch is by the exact runtime type, so a subclass of a registered type finds no
        /// comparer and compares as false. value must not be null, since GetType is called before
        /// any null check.
        /// </summary>
        public static Boolean Compare(IADValue value, ADPropertyCompareCriterion criterion)
        {
            DelegateComparer comparer = null;
            m_mapComparators.TryGetValue(value.GetType(), out comparer);
            if (comparer == null)
            {
                return false;
            }

            return comparer(value, criterion);
        }
        public static Boolean InternComparatorString(IADValue value, ADPropertyCompareCriterion criterion)
        {
            if ((value == null) || (criterion == null))
            {
                return false;
            }

            ADValueString valuetoCompare = value as AD.ADValueString;
            if (valuetoCompare == null)
            {
                return false;
            }

            ADValueString valueFromCriterion = criterion.PropertyValue as AD.ADValueString;
            if ((valueFromCriterion == null) || (valueFromCriterion.Empty))
            {
                return false;
            }

            // Only the first criterion value is used; any further values in the criterion are
            // ignored.
            String valueFromCriterionTrimmed = valueFromCriterion[0].Trim();

            // A multi-valued attribute matches when any one of its values matches, and both sides
            // are trimmed first.
            foreach (String valueToCompareString in valuetoCompare)
            {
                String valueToCompareTrimmed = valueToCompareString.Trim();
                if (criterion.ComparsionType == EnumComparsionType.ceqEquals)
                {
                    if (StringComparer.InvariantCultureIgnoreCase.Compare(valueToCompareTrimmed, valueFromCriterionTrimmed) == 0)
                    { return true; }
                }
                else if (criterion.ComparsionType == EnumComparsionType.ceqContains)
                {
                    // Contains lowercases both sides with the invariant culture, so "Sales Dept"
                    // contains "dept". An empty trimmed criterion matches every value, because
                    // IndexOf of an empty string returns 0.
                    String val1 = valueToCompareTrimmed.ToLowerInvariant();
                    String val2 = valueFromCriterionTrimmed.ToLowerInvariant();
                    if (val1.IndexOf(val2) >= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private delegate Boolean DelegateComparer(IADValue value, ADPropertyCompareCriterion criterion);
        //its a map but we simulate inheritance
        private static Dictionary<Type, DelegateComparer> m_mapComparators;
    }
}
