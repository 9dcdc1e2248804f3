using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game.Mastery
{
    /// <summary>An item's mastery levels (game data): the harvests each level takes, in order, and each level's reward.</summary>
    [ProtoContract, Serializable]
    public class ItemMasteryMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int[] thresholds = new int[0];

        [ProtoMember(2)]
        public List<ItemMasteryRewardDescriptor> rewards = new List<ItemMasteryRewardDescriptor>();
    }
}
