/*
 * Declares the sender and recipient types the rules share: an e-mail party exposes its
 * UserAddress, a recipients collection is walked with ForEach and rebuilt through Clear and Add,
 * plus serializable recipient and string containers.
 */
using System;
using System.Collections.Generic;
using ER.Shared.AD;

namespace ER.Shared.Common
{
    public enum EnumMessageType
    {
    }

    public enum EnumRecipientType
    {
    }

    public interface IRecipientDesc
    {
    }

    /// <summary>
    /// A sender or recipient of a message.
    /// </summary>
    public interface IEmailPerson
    {
        UserAddress Address { get; }
    }

    /// <summary>
    /// The recipients of a message.
    /// </summary>
    public interface IRecipientsCollection
    {
        void ForEach(Action<IEmailPerson> action);

        void Clear();

        void Add(IEmailPerson person);
    }

    [Serializable]
    public class CSenderDesc
    {
    }

    [Serializable]
    public class CRecipientDesc
    {
    }

    [Serializable]
    public class CRecipientDescList : List<CRecipientDesc>
    {
    }

    /// <summary>
    /// The default HashSet comparer is used, so strings differing only in case are distinct
    /// members.
    /// </summary>
    [Serializable]
    public class CStringSet : HashSet<string>
    {
    }
}
