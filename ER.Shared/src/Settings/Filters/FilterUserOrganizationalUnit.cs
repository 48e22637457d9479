/*
 * Declares no state or logic: the parameterless constructor and the one taking a
 * CDistinguishedName and person type both defer to FilterUserDistinguishedNameBased.
 */
using System.Runtime.Serialization;
using C2Common.AD;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUserOrganizationalUnit : FilterUserDistinguishedNameBased
    {
        public FilterUserOrganizationalUnit()
        {
        }

        public FilterUserOrganizationalUnit(CDistinguishedName dn, EnumPersonType personType)
            : base(dn, personType)
        {
        }
    }
}
