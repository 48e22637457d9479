/*
 * Holds a template's placeholders as a list of IPlaceholderDesc. The data contract serializer can
 * write and read the list even when it mixes placeholder classes, because each class listed as a
 * known type may stand where the interface is declared. A new collection either starts empty or is
 * built from another collection by cloning that collection's elements one by one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    /// <summary>
    /// The placeholders a template uses. Every placeholder class is a known type, so a mixed
    /// collection goes through the data contract serializer.
    /// </summary>
    [KnownType(typeof(PlaceholderAutorespondMessage))]
    [KnownType(typeof(PlaceholderCounter))]
    [KnownType(typeof(PlaceholderDateTime))]
    [KnownType(typeof(PlaceholderDateTimeGeneric))]
    [KnownType(typeof(PlaceholderDateTimeWithOffset))]
    [KnownType(typeof(PlaceholderFacesSurvey))]
    [KnownType(typeof(PlaceholderFaxAsLink))]
    [KnownType(typeof(PlaceholderFromDisplayName))]
    [KnownType(typeof(PlaceholderFromEmail))]
    [KnownType(typeof(PlaceholderHomePhoneAsLink))]
    [KnownType(typeof(PlaceholderIPPhoneAsLink))]
    [KnownType(typeof(PlaceholderMessageAttachmentFilename))]
    [KnownType(typeof(PlaceholderMessageAttachmentsFilenames))]
    [KnownType(typeof(PlaceholderMessageAttachmentsFilenamesAsLinks))]
    [KnownType(typeof(PlaceholderMessageID))]
    [KnownType(typeof(PlaceholderMessageSubject))]
    [KnownType(typeof(PlaceholderMessageTime))]
    [KnownType(typeof(PlaceholderMobileAsLink))]
    [KnownType(typeof(PlaceholderOriginalRecipient))]
    [KnownType(typeof(PlaceholderOriginalSender))]
    [KnownType(typeof(PlaceholderOriginalSubject))]
    [KnownType(typeof(PlaceholderPhoneAsLink))]
    [KnownType(typeof(PlaceholderQRCode))]
    [KnownType(typeof(PlaceholderRecipientAddress))]
    [KnownType(typeof(PlaceholderRecipientShort))]
    [KnownType(typeof(PlaceholderRotatingImage))]
    [KnownType(typeof(PlaceholderRotatingText))]
    [KnownType(typeof(PlaceholderRtCloseTag))]
    [KnownType(typeof(PlaceholderRtOpenTag))]
    [KnownType(typeof(PlaceholderSenderEmailAsLink))]
    [KnownType(typeof(PlaceholderSenderPhoto))]
    [KnownType(typeof(PlaceholderSenderPhotoComplex))]
    [KnownType(typeof(PlaceholderSenderProperty))]
    [KnownType(typeof(PlaceholderSenderWebPageAsLink))]
    [KnownType(typeof(PlaceholderSenderWebPageWithHttp))]
    [KnownType(typeof(PlaceholderSendingServerName))]
    [KnownType(typeof(PlaceholderUniqueNumber))]
    [KnownType(typeof(PlaceholderUnsubscribeLink))]
    [CollectionDataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholdersCollection : List<IPlaceholderDesc>
    {
        // Collection contract types need a parameterless constructor. The serializer creates the
        // collection with it and then calls Add for each element it reads.
        public PlaceholdersCollection()
        {
        }

        /// <summary>
        /// A copy holding clones of the other collection's placeholders.
        /// </summary>
        public PlaceholdersCollection(PlaceholdersCollection other)
        {
            // A null other throws NullReferenceException here, and an empty other gives an empty
            // collection.
            foreach (IPlaceholderDesc placeholder in other)
            {
                // Order is kept: element i of the new collection is what Clone returned for
                // element i of other. A null element throws at its Clone call.
                Add(placeholder.Clone());
            }
        }
    }
}
