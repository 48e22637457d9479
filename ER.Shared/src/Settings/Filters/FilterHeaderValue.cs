/*
 * Header filter holding only a value pattern and its search operator; it is the value-only
 * counterpart of FilterHeaderName.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterHeaderValue : FilterHeader
    {

        protected string m_strValuePattern;
        protected EnumTextSearchOperator m_valueSearchOperator;

        /// <summary>
        /// Leaves the pattern null and the operator at Equals, the enum's zero value, to be filled
        /// later through the properties.
        /// </summary>
        public FilterHeaderValue()
        {
        }

        /// <summary>
        /// Stores both values unchecked; validation is inherited and always succeeds.
        /// </summary>
        public FilterHeaderValue(string strValuePattern, EnumTextSearchOperator valueSearchOperator)
        {
            m_strValuePattern = strValuePattern;
            m_valueSearchOperator = valueSearchOperator;
        }

        [DataMember]
        public string ValuePattern
        {
            get
            {
                return m_strValuePattern;
            }
            set
            {
                m_strValuePattern = value;
            }
        }

        [DataMember]
        public EnumTextSearchOperator ValueSearchOperator
        {
            get
            {
                return m_valueSearchOperator;
            }
            set
            {
                m_valueSearchOperator = value;
            }
        }
    }
}
