using System.Runtime.Serialization;

namespace ER.Engine.Settings
{
    /// <summary>
    /// A set of items handed over at once: the IDs of all items in their order, the items
    /// themselves, and optionally the IDs removed since, and the change key of the set the
    /// sender started from.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class ItemsSnapshotT<T>
    {
        public ItemsSnapshotT(string[] ids, string[] removedIds, string strChangeKey, T[] items)
        {
            Ids = ids;
            RemovedIds = removedIds;
            ChangeKey = strChangeKey;
            Items = items;
        }

        [DataMember]
        public string[] Ids { get; private set; }

        [DataMember]
        public string[] RemovedIds { get; private set; }

        [DataMember]
        public string ChangeKey { get; private set; }

        [DataMember]
        public T[] Items { get; private set; }
    }
}
