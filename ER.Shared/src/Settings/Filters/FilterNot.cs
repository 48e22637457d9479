/*
 * Wraps one filter as its negation. ToString prefixes "!" to the inner filter's text, and the
 * wrapper is valid only when the inner filter is non-null and valid.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterNot : Filter
    {
        private Filter m_filter;

        public FilterNot(Filter filter)
        {
            m_filter = filter;
        }

        [DataMember]
        public Filter Filter
        {
            get
            {
                return m_filter;
            }
            set
            {
                m_filter = value;
            }
        }

        public override string ToString()
        {
            // A null inner filter formats as an empty string, giving just "!".
            return string.Format("!{0}", m_filter);
        }

        public override bool IsValid()
        {
            return m_filter != null && m_filter.IsValid();
        }
    }
}
