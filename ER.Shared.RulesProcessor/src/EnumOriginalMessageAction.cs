/*
 * Serializable choice to leave an original message alone, attach it, or insert it as a reply.
 */
using System;

namespace ER.Shared.RulesProcessor
{
    [Serializable]
    public enum EnumOriginalMessageAction
    {
        None,
        InsertAsAttachment,
        InsertAsReply,
    }
}
