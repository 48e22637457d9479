/*
 * User filter holding SMTP addresses and a main-address-only flag that defaults to true. Addresses
 * start as an empty array, and both typed constructors end in the sequence constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUserSmtpAddress : FilterUser
    {
        private string[] m_addresses = new string[0];
        protected bool m_bUseMainAddressOnly = true;

        public FilterUserSmtpAddress()
        {
        }

        /// <summary>
        /// Wraps the single address in a one-element array; a null address becomes an array holding
        /// one null.
        /// </summary>
        public FilterUserSmtpAddress(string strAddress, bool bUseMainAddressOnly, EnumPersonType personType) : this(new[] { strAddress }, bUseMainAddressOnly, personType)
        {
        }

        public FilterUserSmtpAddress(IEnumerable<string> addresses, bool bUseMainAddressOnly, EnumPersonType personType) : base(personType)
        {
            // ToArray copies the sequence, so later changes to the caller's collection do not
            // reach this filter; a null sequence throws ArgumentNullException.
            m_addresses = addresses.ToArray();
            m_bUseMainAddressOnly = bUseMainAddressOnly;
        }

        [DataMember]
        public string[] Addresses
        {
            get
            {
                return m_addresses;
            }
            // Unlike the constructor, the setter keeps the caller's array itself.
            set
            {
                m_addresses = value;
            }
        }

        [DataMember]
        public bool UseMainAddressOnly
        {
            get
            {
                return m_bUseMainAddressOnly;
            }
            set
            {
                m_bUseMainAddressOnly = value;
            }
        }
    }
}
