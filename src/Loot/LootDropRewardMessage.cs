using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Loot
{
    /// <summary>The items a loot drop gives.</summary>
    [ProtoContract, Serializable]
    public class LootDropRewardMessage : ProtobufMessage, ILootDropRewardMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;
    }
}
