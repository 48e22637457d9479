/*
 * Abstract base for the header filters. Its IsValid always returns true, so subclasses pass
 * validation whatever their patterns hold.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Filters
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public abstract class FilterHeader : Filter
    {
        protected FilterHeader()
        {
        }

        public override bool IsValid()
        {
            return true;
        }


    }
}
