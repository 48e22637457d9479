using System.Runtime.Serialization;

namespace ER.Shared.Settings
{
    /// <summary>
    /// What happens after a rule of the current format was processed.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class RuleProcessingOptions
    {
    }
}
