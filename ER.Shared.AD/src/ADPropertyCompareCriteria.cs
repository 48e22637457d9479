using System;
using System.Collections.Generic;
using System.Linq;

namespace ER.Shared.AD
{
    /// <summary>
    /// The second generation compares values (ceqEquals, ceqContains); the first tested whether
    /// the property exists or has the values. Stored settings keep the numbers.
    /// </summary>
    public enum EnumComparsionType
    {
        ceqEquals,
        ceqContains,
        IsExist,
        IsNotExist,
        HasValues
    }

    /// <summary>
    /// A directory property as the LDAP schema names it, with the name shown to the user.
    /// </summary>
    [Serializable]
    public class ADPropertyName
    {
        public ADPropertyName(string strLdapName, string strDisplayName)
        {
            LdapName = strLdapName;
            DisplayName = strDisplayName;
        }

        public string LdapName { get; private set; }

        public string DisplayName { get; private set; }
    }

    /// <summary>
    /// One test of a directory property: its value equals or contains the given value.
    /// </summary>
    [Serializable]
    public class ADPropertyCompareCriterion
    {
        public ADPropertyName PropertyName { get; set; }

        public IADValue PropertyValue { get; set; }

        public EnumComparsionType ComparsionType { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} '{2}'", PropertyName.DisplayName,
                ComparsionType == EnumComparsionType.ceqEquals ? "equals" : "contains", PropertyValue);
        }
    }

    /// <summary>
    /// Property tests joined by "and" (AndCondition) or by "or".
    /// </summary>
    [Serializable]
    public class ADPropertyCompareCriteria : List<ADPropertyCompareCriterion>
    {
        public bool AndCondition { get; set; }

        public override string ToString()
        {
            return string.Join(AndCondition ? " and " : " or ", this.Select(c => c.ToString()));
        }
    }
}
