using System.Runtime.Serialization;

namespace Settings.Advanced
{
    /// <summary>
    /// Settings of the current format that hold for all rules.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class AdvancedSettings
    {
        /// <summary>
        /// A message to several recipients is split so that each gets the rules meant for it.
        /// </summary>
        [DataMember]
        public bool SplitMessages { get; set; }
    }
}
