using System.Runtime.Serialization;

namespace ER.Shared.Common.Blacklists
{
    /// <summary>
    /// The blacklist an unsubscribe link adds its recipient to.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class BlacklistDesc
    {
        public BlacklistDesc Clone()
        {
            return (BlacklistDesc)MemberwiseClone();
        }
    }
}
