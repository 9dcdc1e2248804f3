using System;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Loot
{
    /// <summary>
    /// A loot table entry: its reward, its window (seconds; 0 is open), its priority, and for a
    /// change event's loot the item it needs (0: any) and its chance in percent.
    /// </summary>
    [ProtoContract, Serializable]
    public class BaseLootDropMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public LootDropRewardMessage reward;

        [ProtoMember(2)]
        public long startTime;

        [ProtoMember(3)]
        public long endTime;

        [ProtoMember(4)]
        public int priority;

        [ProtoMember(5)]
        public int itemId;

        [ProtoMember(6)]
        public int chance;

        /// <summary>True while the entry has a reward and its window is open.</summary>
        public bool IsValid()
        {
            long now = TimeUtils.Now;
            return reward != null && (startTime == 0 || startTime <= now) && (endTime == 0 || now < endTime);
        }

        public ILootDropRewardMessage GetLootDropReward()
        {
            return reward;
        }

        /// <summary>Orders by priority.</summary>
        public int CompareTo(BaseLootDropMessage other)
        {
            return priority.CompareTo(other.priority);
        }
    }
}
