/*
 * Adds no members; its constructors forward to FilterUserDistinguishedNameBased, the second with
 * the given CDistinguishedName and person type.
 */
using System.Runtime.Serialization;
using C2Common.AD;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUserIsAdUser : FilterUserDistinguishedNameBased
    {
        public FilterUserIsAdUser()
        {
        }

        public FilterUserIsAdUser(CDistinguishedName dn, EnumPersonType personType)
            : base(dn, personType)
        {
        }
    }
}
