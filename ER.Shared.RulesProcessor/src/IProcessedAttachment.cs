using ER.Shared.Common;

namespace ER.Shared.RulesProcessor
{
    /// <summary>
    /// An attachment after processing, which may have been written to disk, removed from the
    /// message, or both.
    /// </summary>
    public interface IProcessedAttachment : IAttachment
    {         

        /// <summary>
        /// path to a file containing attachment's content
        /// </summary>
        string FilePath
        {
            get;
        }

        bool SavedToDisk
        {
            get;
        }

        bool RemovedFromMessage
        {
            get;
        }
    }
}
