/*
 * Filter with no fields of its own whose IsValid always returns true.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class FilterOr : Filter
    {
        public override bool IsValid()
        {
            return true;
        }
    }
}
