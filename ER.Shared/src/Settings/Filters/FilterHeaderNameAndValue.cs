/*
 * Header filter pairing a name pattern with a value pattern, each with its own search operator.
 * This lets the name and the value be matched in different ways, for example name Equals with
 * value Contains. All four parts are data members with plain setters.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterHeaderNameAndValue : FilterHeader
    {
        protected string m_strNamePattern;
        protected EnumTextSearchOperator m_nameSearchOperator;
        protected string m_strValuePattern;
        protected EnumTextSearchOperator m_valueSearchOperator;

        /// <summary>
        /// Leaves both patterns null and both operators at Equals, the enum's zero value.
        /// </summary>
        public FilterHeaderNameAndValue()
        {
        }

        /// <summary>
        /// Stores all four arguments unchecked. IsValid is inherited and always true, so empty
        /// patterns, or MatchesRegularExpression paired with any pattern text, are accepted here.
        /// </summary>
        public FilterHeaderNameAndValue(string strNamePattern, EnumTextSearchOperator nameSearchOperator,
                                        string strValuePattern, EnumTextSearchOperator valueSearchOperator)
        {
            m_strNamePattern = strNamePattern;
            m_nameSearchOperator = nameSearchOperator;
            m_strValuePattern = strValuePattern;
            m_valueSearchOperator = valueSearchOperator;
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
