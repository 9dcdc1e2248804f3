using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>Where a started quest stands: Closed is an expired quest the player has dealt with.</summary>
    public enum UserQuestState
    {
        Active,
        Complete,
        Closed
    }

    /// <summary>A quest the player has started: its state, start time, seen flag and task progress.</summary>
    [Serializable, ProtoContract]
    public class UserQuestMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int questId;

        [ProtoMember(2)]
        public UserQuestState state;

        [ProtoMember(3)]
        public long startTime;

        [ProtoMember(4)]
        public bool isNew;

        [ProtoMember(5)]
        public List<long> progress = new List<long>();
    }
}
