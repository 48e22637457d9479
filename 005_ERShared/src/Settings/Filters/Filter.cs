using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    /// <summary>
    /// A condition of a rule. Every filter class is a known type, so any filter tree goes through
    /// the data contract serializer.
    /// </summary>
    [KnownType(typeof(FilterUser))]
    [KnownType(typeof(FilterUserIsMemberOfGroup))]
    [KnownType(typeof(FilterUserIsAdGroup))]
    [KnownType(typeof(FilterUserIsAdUser))]
    [KnownType(typeof(FilterUserOrganizationalUnit))]
    [KnownType(typeof(FilterUserAdProperty))]
    [KnownType(typeof(FilterUserSmtpAddress))]
    [KnownType(typeof(FilterUserExternal))]
    [KnownType(typeof(FilterUserInternal))]
    [KnownType(typeof(FilterUserDisabled))]
    [KnownType(typeof(FilterHeaderName))]
    [KnownType(typeof(FilterHeaderValue))]
    [KnownType(typeof(FilterHeaderNameAndValue))]
    [KnownType(typeof(FilterOr))]
    [KnownType(typeof(FilterNot))]
    [KnownType(typeof(FilterCollection))]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public abstract class Filter
    {
        public abstract bool IsValid();
    }
}
