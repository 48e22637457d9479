namespace ER.Shared.AD
{
    /// <summary>
    /// A message's sender or recipient as the transport hands it over: its SMTP address, the
    /// directory DN when the transport already knows it, and whether it is known to be inside or
    /// outside the organisation.
    /// </summary>
    public class UserAddress
    {
        public enum EnumUserLocation
        {
            ULOC_UNKNOWN,
            ULOC_INTERNAL,
            ULOC_EXTERNAL
        }

        public enum EnumAddressType
        {
            EA_SENDER,
            EA_RECIPIENT
        }

        private readonly string m_strSmtpAddress;
        private readonly string m_strDistinguishedName;

        /// <summary>
        /// strDistinguishedName may be null or empty when the transport does not know it.
        /// </summary>
        public UserAddress(string strSmtpAddress, string strDistinguishedName, EnumAddressType addressType, EnumUserLocation userLocation)
        {
            m_strSmtpAddress = strSmtpAddress ?? string.Empty;
            m_strDistinguishedName = strDistinguishedName ?? string.Empty;
            AddressType = addressType;
            UserLocation = userLocation;
        }

        public string SmtpAddress
        {
            get { return m_strSmtpAddress; }
        }

        /// <summary>
        /// Empty when not known.
        /// </summary>
        public string DistinguishedName
        {
            get { return m_strDistinguishedName; }
        }

        public EnumAddressType AddressType { get; private set; }

        public EnumUserLocation UserLocation { get; private set; }

        /// <summary>
        /// True when the address is known to lie outside the organisation.
        /// </summary>
        public bool IsExternalEmailAddress
        {
            get { return UserLocation == EnumUserLocation.ULOC_EXTERNAL; }
        }
    }
}
