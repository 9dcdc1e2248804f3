/*
 * Quest task criterion that each game event is checked against through Matches.
 */
using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>What a task counts: an item, a craft, or (0) any.</summary>
    [Serializable, ProtoContract]
    public class QuestTaskCriteriaMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public long itemId;

        [ProtoMember(2)]
        public long craftId;

        public bool Matches(int eventItemId, int eventCraftId)
        {
            // Zero is a wildcard: itemId 5 with craftId 0 matches item 5 with any craft, and both
            // zero match every event.
            return (itemId == 0 || itemId == eventItemId) && (craftId == 0 || craftId == eventCraftId);
        }
    }
}
