/*
 * Maps serialized type names back to runtime types during binary deserialization. BindToType first
 * asks the runtime to resolve the name as written in the stream, joining type name and assembly
 * name. Then, for the RulesProcessor.Placeholders names listed in the switch, it replaces that
 * result with the matching type from this assembly.
 */
using System;
using System.Runtime.Serialization;

namespace ER.Shared.Placeholders.Utils
{
    /// <summary>
    /// Set an instance as the formatter's Binder before calling Deserialize; the formatter then
    /// consults it for each type it meets in the stream.
    /// </summary>
    public class CPlaceholderSerializationLegacyBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Builds the assembly-qualified form "TypeName, AssemblyName" that Type.GetType
            // accepts; when the type is not found this yields null.
            var tp = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

            // Matching uses the exact, case-sensitive full type name only, and the assembly name
            // is ignored. For example, "RulesProcessor.Placeholders.CPlaceholderUniqueNumber"
            // binds to this assembly's CPlaceholderUniqueNumber whatever assembly the stream
            // recorded, even when the lookup above returned null.
            switch (typeName)
            {
                case "RulesProcessor.Placeholders.CPlaceholderCounter":
                    tp = typeof(CPlaceholderCounter);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderDateTime":
                    tp = typeof(CPlaceholderDateTime);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderMessageAttachmentFilename":
                    tp = typeof(CPlaceholderMessageAttachmentFilename);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderMessageAttachmentsFilenames":
                    tp = typeof(CPlaceholderMessageAttachmentsFilenames);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderMessageAttachmentsFilenamesAsLinks":
                    tp = typeof(CPlaceholderMessageAttachmentsFilenamesAsLinks);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderMessageID":
                    tp = typeof(CPlaceholderMessageID);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderMessageSubject":
                    tp = typeof(CPlaceholderMessageSubject);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderMessageTime":
                    tp = typeof(CPlaceholderMessageTime);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderOriginalSubject":
                    tp = typeof(CPlaceholderOriginalSubject);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderOriginalSender":
                    tp = typeof(CPlaceholderOriginalSender);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderOriginalRecipient":
                    tp = typeof(CPlaceholderOriginalRecipient);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderRecipientAddress":
                    tp = typeof(CPlaceholderRecipientAddress);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderRecipientShort":
                    tp = typeof(CPlaceholderRecipientShort);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderRotatingImage":
                    tp = typeof(CPlaceholderRotatingImage);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderRotatingText":
                    tp = typeof(CPlaceholderRotatingText);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderRtCloseTag":
                    tp = typeof(CPlaceholderRtCloseTag);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderRtOpenTag":
                    tp = typeof(CPlaceholderRtOpenTag);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderSenderEmailAsLink":
                    tp = typeof(CPlaceholderSenderEmailAsLink);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderSenderPhoto":
                    tp = typeof(CPlaceholderSenderPhoto);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderSenderProperty":
                    tp = typeof(CPlaceholderSenderProperty);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderSenderWebPageAsLink":
                    tp = typeof(CPlaceholderSenderWebPageAsLink);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderSendingServerName":
                    tp = typeof(CPlaceholderSendingServerName);
                    break;

                case "RulesProcessor.Placeholders.CPlaceholderUniqueNumber":
                    tp = typeof(CPlaceholderUniqueNumber);
                    break;

                // The formatting enum is remapped too, because serialized placeholders carry
                // values of this enum type, whose name is also recorded in the stream.
                case "RulesProcessor.Placeholders.EnumTextualPlaceholderFormatting":
                    tp = typeof(EnumTextualPlaceholderFormatting);
                    break;
            }

            // An unlisted name returns the Type.GetType result unchanged; a null return leaves the
            // formatter to resolve the name through its own default lookup.
            return tp;
        }
    }
}
