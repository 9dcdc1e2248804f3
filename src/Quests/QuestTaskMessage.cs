using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// A task of a quest: its type, its target (value), the items or crafts it counts (none: any),
    /// its text and the quest action its "show me" performs.
    /// </summary>
    [Serializable, ProtoContract]
    public class QuestTaskMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public QuestTaskType type;

        [ProtoMember(2)]
        public long value;

        [ProtoMember(3)]
        public QuestTaskCriteriaMessage[] criteria = new QuestTaskCriteriaMessage[0];

        [ProtoMember(4)]
        public string description;

        [ProtoMember(5)]
        public string action;
    }
}
