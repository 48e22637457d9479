/*
 * Adapts the transport's attachment list to the rules processor's interfaces. CAttachment wraps
 * one attachment. The collection makes a fresh wrapper on each index or enumeration, and Remove
 * unwraps back to the transport object. Every public Add funnels into the private Add, which
 * creates the entry, optionally sets its content ID and writes the bytes. The processed-attachment
 * classes are plain records of files that actions saved or removed.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ER.Shared.Common;
using ER.Shared.RulesProcessor;
using Microsoft.Exchange.Data.Transport.Email;

namespace Agent
{
    public class CAttachment : IAttachment
    {
        public CAttachment(Attachment attachment)
        {
            Attachment = attachment;
        }

        public Attachment Attachment { get; private set; }

        public string FileName
        {
            get { return Attachment.FileName; }
        }

        public long Size
        {
            get
            {
                // The size is found by opening the content stream on each call.
                using (Stream stream = Attachment.GetContentReadStream())
                {
                    return stream.Length;
                }
            }
        }

        public void SaveToFile(string strFilePath)
        {
            // File.Create overwrites any existing file at the target path.
            using (Stream source = Attachment.GetContentReadStream())
            using (FileStream target = File.Create(strFilePath))
            {
                source.CopyTo(target);
            }
        }
    }

    /// <summary>
    /// The message's attachments; a file is added with its content, an image for the body
    /// inline under its content ID.
    /// </summary>
    public class CAttachmentsCollection : IAttachmentsCollection
    {
        private readonly AttachmentCollection m_attachments;

        public CAttachmentsCollection(AttachmentCollection attachments)
        {
            m_attachments = attachments;
        }

        public int Count
        {
            get { return m_attachments.Count; }
        }

        public IAttachment this[int iIndex]
        {
            // A new wrapper is made on each access, so two reads of one index are not the same
            // object.
            get { return new CAttachment(m_attachments[iIndex]); }
        }

        public IAttachment Add(string strFilePath)
        {
            // The whole file is read into memory, and only its file name is used as the attachment
            // name.
            return Add(Path.GetFileName(strFilePath), File.ReadAllBytes(strFilePath), null);
        }

        public IAttachment Add(CContentAttachmentDesc attach)
        {
            // Passing the content ID makes the image addressable from the body.
            return Add(Path.GetFileName(attach.FilePath), File.ReadAllBytes(attach.FilePath), attach.ContentID);
        }

        public void Add(IEnumerable<CContentAttachmentDesc> attachments)
        {
            foreach (CContentAttachmentDesc attach in attachments)
            {
                Add(attach);
            }
        }

        public bool Remove(IAttachment attachment)
        {
            // Only wrappers made by this collection can be removed; any other IAttachment fails
            // the cast.
            return m_attachments.Remove(((CAttachment)attachment).Attachment);
        }

        public IAttachment Add(string filename, string content, EnumMailFormat format)
        {
            // The content is stored as UTF-8 bytes, whatever format is passed.
            return Add(filename, Encoding.UTF8.GetBytes(content), null);
        }

        public IAttachment Add(IMessage msg)
        {
            throw new System.NotSupportedException("Messages are not attached by this agent.");
        }

        public IEnumerator<IAttachment> GetEnumerator()
        {
            // Wrapping is lazy: each attachment is wrapped as the enumeration reaches it.
            return m_attachments.Select(a => (IAttachment)new CAttachment(a)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IAttachment Add(string strFileName, byte[] content, string strContentID)
        {
            Attachment attachment = m_attachments.Add(strFileName);
            // A null content ID leaves the attachment an ordinary one.
            if (strContentID != null)
            {
                attachment.ContentId = strContentID;
            }
            // The content is written in full and the stream disposed before the wrapper is
            // returned.
            using (Stream stream = attachment.GetContentWriteStream())
            {
                stream.Write(content, 0, content.Length);
            }
            return new CAttachment(attachment);
        }
    }

    public class CProcessedAttachment : IProcessedAttachment
    {
        public string FileName { get; set; }

        public long Size
        {
            // A missing file reports size 0 rather than throwing.
            get { return File.Exists(FilePath) ? new FileInfo(FilePath).Length : 0; }
        }

        public void SaveToFile(string strFilePath)
        {
            // An existing target file is overwritten.
            File.Copy(FilePath, strFilePath, true);
        }

        public string FilePath { get; set; }

        public bool SavedToDisk { get; set; }

        public bool RemovedFromMessage { get; set; }
    }

    /// <summary>
    /// The attachments that actions saved to disk or took out of the message.
    /// </summary>
    public class CProcessedAttachmentsCollection : List<IProcessedAttachment>, IProcessedAttachmentsCollection
    {
        public void Add(string filename, string path, bool saved, bool removed)
        {
            Add(new CProcessedAttachment { FileName = filename, FilePath = path, SavedToDisk = saved, RemovedFromMessage = removed });
        }
    }
}
