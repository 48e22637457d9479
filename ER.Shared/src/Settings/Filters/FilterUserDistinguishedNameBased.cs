using System.Runtime.Serialization;
using C2Common.AD;

namespace ER.Shared.Settings.Filters
{
    /// <summary>
    /// A user condition that names a directory object (a user, a group or an organizational unit).
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUserDistinguishedNameBased : FilterUser
    {
        public FilterUserDistinguishedNameBased()
        {
        }

        public FilterUserDistinguishedNameBased(CDistinguishedName dn, EnumPersonType personType)
            : base(personType)
        {
            DistinguishedName = dn;
        }

        [DataMember]
        public CDistinguishedName DistinguishedName { get; set; }
    }
}
