/*
 * Header filter holding a name pattern and the operator used to match it, both stored as data
 * members.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterHeaderName : FilterHeader
    {
        protected string m_strNamePattern;
        protected EnumTextSearchOperator m_nameSearchOperator;

        /// <summary>
        /// Leaves the pattern null and the operator at Equals, the enum's zero value.
        /// </summary>
        public FilterHeaderName()
        {
        }

        /// <summary>
        /// Stores both values unchecked; a null or empty pattern still passes the inherited
        /// IsValid, which always returns true.
        /// </summary>
        public FilterHeaderName(string strNamePattern, EnumTextSearchOperator nameSearchOperator)
        {
            m_strNamePattern = strNamePattern;
            m_nameSearchOperator = nameSearchOperator;
        }

        [DataMember]
        public string NamePattern
        {
            get
            {
                return m_strNamePattern;
            }
            set
            {
                m_strNamePattern = value;
            }
        }

        [DataMember]
        public EnumTextSearchOperator NameSearchOperator
        {
            get
            {
                return m_nameSearchOperator;
            }
            set
            {
                m_nameSearchOperator = value;
            }
        }
    }
}
