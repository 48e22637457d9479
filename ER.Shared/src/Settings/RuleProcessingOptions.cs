using System.Runtime.Serialization;

namespace ER.Shared.Settings
{
    /// <summary>
    /// What happens after a rule of the current format was processed.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class RuleProcessingOptions
    {
        /// <summary>
        /// No later rule is processed once this one applied.
        /// </summary>
        [DataMember]
        public bool StopIfApplied { get; set; }

        /// <summary>
        /// No later rule is processed once this one was skipped.
        /// </summary>
        [DataMember]
        public bool StopIfSkipped { get; set; }
    }
}
