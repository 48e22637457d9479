/*
 * Defines the sender-or-recipient choice and the base user filter that stores it. The
 * parameterless constructor leaves PersonType at Sender, the zero value. IsValid always returns
 * true, and subclasses without an override inherit this.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    public enum EnumPersonType
    {
        Sender,
        Recipient
    }

    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUser : Filter
    {
        private EnumPersonType m_personType;

        public FilterUser()
        {
        }

        public FilterUser(EnumPersonType personType)
        {
            m_personType = personType;
        }

        [DataMember]
        public EnumPersonType PersonType
        {
            get
            {
                return m_personType;
            }
            set
            {
                m_personType = value;
            }
        }

        public override bool IsValid()
        {
            return true;
        }


    }
}
