/*
 * Carries only the person type handed to FilterUser; it adds no fields and inherits its
 * validation.
 */
using System.Runtime.Serialization;


namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterUserInternal : FilterUser
    {

        public FilterUserInternal()
        {
        }

        public FilterUserInternal(EnumPersonType personType) : base(personType)
        {
        }
    }
}
