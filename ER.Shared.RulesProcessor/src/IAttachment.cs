/*
 * Attachment with a name and size that can be saved to a file path.
 */
namespace ER.Shared.RulesProcessor
{
    public interface IAttachment
    {
        string FileName { get; }
        long Size { get; }
        void SaveToFile(string strFilePath);
    }
}
