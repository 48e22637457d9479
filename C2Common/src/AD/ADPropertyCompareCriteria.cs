using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C2Common.AD
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public enum EnumComparsionType
    {
        [EnumMember]
        IsExist,
        [EnumMember]
        IsNotExist,
        [EnumMember]
        HasValues
    }

    /// <summary>
    /// The value of a directory property.
    /// </summary>
    public interface IADValue
    {
    }

    /// <summary>
    /// A string property; a multi-valued property holds several strings.
    /// </summary>
    [Serializable]
    [CollectionDataContract(Namespace = "http://www.calnelia.com")]
    public class ADValueString : List<string>, IADValue
    {
        public ADValueString()
        {
        }

        public ADValueString(string[] values) : base(values)
        {
        }
    }

    /// <summary>
    /// A directory property as the LDAP schema names it, with the name shown to the user.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class ADPropertyName
    {
        public ADPropertyName(string strLdapName, string strDisplayName)
        {
            LdapName = strLdapName;
            DisplayName = strDisplayName;
        }

        [DataMember]
        public string LdapName { get; private set; }

        [DataMember]
        public string DisplayName { get; private set; }
    }

    /// <summary>
    /// One test of a directory property: it exists, it does not, or it has the given values.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    [KnownType(typeof(ADValueString))]
    public class ADPropertyCompareCriterion
    {
        [DataMember]
        public EnumComparsionType ComparsionType { get; set; }

        [DataMember]
        public ADPropertyName PropertyName { get; set; }

        [DataMember]
        public IADValue PropertyValue { get; set; }
    }

    /// <summary>
    /// Property tests joined by "and" (AndCondition) or by "or".
    /// </summary>
    [Serializable]
    public class ADPropertyCompareCriteria : List<ADPropertyCompareCriterion>
    {
        public bool AndCondition { get; set; }
    }
}
