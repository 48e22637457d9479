/*
 * User filter holding an ADPropertyCompareCriterion. The field starts as a new criterion, so the
 * parameterless constructor never leaves it null. The other constructor and the setter store
 * whatever is passed, null included.
 */
using C2Common.AD;
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUserAdProperty : FilterUser
    {
        private ADPropertyCompareCriterion m_criterion = new ADPropertyCompareCriterion();

        public FilterUserAdProperty()
        {
        }

        public FilterUserAdProperty(ADPropertyCompareCriterion criterion, EnumPersonType personType)
            : base(personType)
        {
            m_criterion = criterion;
        }

        [DataMember]
        public ADPropertyCompareCriterion Criterion
        {
            get
            {
                return m_criterion;
            }
            set
            {
                m_criterion = value;
            }
        }


    }
}
