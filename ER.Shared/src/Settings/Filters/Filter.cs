using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    /// <summary>
    /// A condition of a rule.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public abstract class Filter
    {
        public abstract bool IsValid();
    }
}
