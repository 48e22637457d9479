namespace ER.Shared.Common
{
    /// <summary>
    /// A file that goes into a message as an inline attachment, referred to by its content ID.
    /// </summary>
    public class CContentAttachmentDesc
    {
        public CContentAttachmentDesc(string strFilePath, string strContentID)
        {
            FilePath = strFilePath;
            ContentID = strContentID;
        }

        public string FilePath { get; private set; }

        public string ContentID { get; private set; }
    }
}
