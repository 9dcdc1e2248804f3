using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The player's stored items (context key "Storage"): per storage type, item id → count; and
    /// the items the player has bought before.
    /// </summary>
    [Serializable, ProtoContract]
    public class BoardStorageMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public Dictionary<int, IntToIntDictionaryMessage> storages = new Dictionary<int, IntToIntDictionaryMessage>();

        [ProtoMember(2)]
        public List<int> purchasedItems = new List<int>();

        public bool IsAlreadyPurchasedItem(int itemId)
        {
            return purchasedItems.Contains(itemId);
        }

        public void AddPurchasedItem(int itemId)
        {
            if (!purchasedItems.Contains(itemId))
            {
                purchasedItems.Add(itemId);
            }
        }
    }
}
