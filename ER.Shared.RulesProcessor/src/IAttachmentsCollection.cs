/*
 * Indexed, enumerable attachment set built up from a file path, content descriptors, formatted
 * text or a whole message; single-item Add overloads return the new attachment and Remove reports
 * success.
 */
using System.Collections.Generic;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor
{
    public interface IAttachmentsCollection : IEnumerable<IAttachment>
    {
        int Count { get; }

        IAttachment this[int iIndex] { get; }

        IAttachment Add(string strFilePath);
        IAttachment Add(CContentAttachmentDesc attach);
        void Add(IEnumerable<CContentAttachmentDesc> attachments);

        bool Remove(IAttachment attachment);

        IAttachment Add(string filename, string content, EnumMailFormat format);

        IAttachment Add(IMessage msg);
    } 
}
