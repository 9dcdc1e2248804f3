using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// A craft (recipe): its product, ingredients, time and costs, the level and task that
    /// unlock it, and its release window (seconds; 0 is open).
    /// </summary>
    [ProtoContract, Serializable]
    public class CraftMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int craftId;

        [ProtoMember(2)]
        public string name;

        /// <summary>The key UserInfo unlocks a task-locked craft under.</summary>
        [ProtoMember(3)]
        public string CraftKey;

        /// <summary>Seconds from start to harvest.</summary>
        [ProtoMember(4)]
        public int Maturity;

        [ProtoMember(5)]
        public CraftProductMessage product;

        [ProtoMember(6)]
        public List<CraftPartMessage> parts = new List<CraftPartMessage>();

        /// <summary>Cash to start (learn) a discovery craft.</summary>
        [ProtoMember(7)]
        public int cost;

        /// <summary>Gems to finish the whole maturity at once.</summary>
        [ProtoMember(8)]
        public int fertilizeCost;

        [ProtoMember(9)]
        public int minLevel;

        [ProtoMember(10)]
        public int minVisibleLevel;

        [ProtoMember(11)]
        public bool lockedByTask;

        [ProtoMember(12)]
        public long releaseStartTime;

        [ProtoMember(13)]
        public long releaseEndTime;

        [ProtoMember(14)]
        public bool isLimitedTimeCraft;

        /// <summary>Orders by unlock level, then craft id.</summary>
        public int CompareTo(CraftMessage other)
        {
            if (minLevel != other.minLevel)
            {
                return minLevel.CompareTo(other.minLevel);
            }
            return craftId.CompareTo(other.craftId);
        }
    }
}
