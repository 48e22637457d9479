using System;
using System.Collections.Generic;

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

    public interface IEmailPerson
    {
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

    [Serializable]
    public class CStringSet : HashSet<string>
    {
    }
}
