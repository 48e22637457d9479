/*
 * User filter with no members of its own; it only passes the person type to FilterUser.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUserExternal : FilterUser
    {

        public FilterUserExternal()
        {
        }

        public FilterUserExternal(EnumPersonType personType) : base(personType)
        {
        }
    }
}
