using System.Runtime.Serialization;

namespace Legacy.Version29.SentItemsUpdate
{
    /// <summary>
    /// The Sent Items Updater's settings as the engine's version 2.9 stores them: whether it
    /// runs, replaces Outlook's copy of a sent message and keeps every copy.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class SentItemsUpdaterSettings
    {
        [DataMember]
        public bool ServiceActive { get; set; }

        [DataMember]
        public bool ReplaceOutlookCopy { get; set; }

        [DataMember]
        public bool CreateAllCopies { get; set; }
    }
}
